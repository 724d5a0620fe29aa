/*
 * Holds one booked event or pending task, bound from form posts and sent back as JSON; Update and
 * Delete match items by TaskID.
 */
namespace TelerikAspNetCoreApp136.Models;

public class SchedulerEventModel
{
    public int TaskID { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public DateTime Start { get; set; }
    public DateTime End { get; set; }
    public bool IsAllDay { get; set; }
    public string RecurrenceRule { get; set; }
    public int? RecurrenceID { get; set; }
    public string RecurrenceException { get; set; }
    public string StartTimezone { get; set; }
    public string EndTimezone { get; set; }
    public int OwnerID { get; set; }
}
