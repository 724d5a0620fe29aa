/*
 * Serves the home view and the endpoints its scheduler and grid call: Read lists booked events,
 * Read_Grid lists pending tasks, and Create, Update and Delete change them, each replying with a
 * DataSourceResult. Every use of the two static lists and the id counter holds the one lock.
 * Create and Update store nothing when binding failed, but they still echo the item with its
 * errors.
 */
using Kendo.Mvc.Extensions;
using Microsoft.AspNetCore.Mvc;
using TelerikAspNetCoreApp136.Models;

namespace TelerikAspNetCoreApp136.Controllers;

public class HomeController : Controller
{
    // Booked events and pending tasks live in memory for the process; one counter gives ids to both.
    private static readonly object Sync = new();
    private static readonly List<SchedulerEventModel> Events = new();
    private static readonly List<SchedulerEventModel> Tasks = new()
    {
        new() { TaskID = 1, Title = "Meeting", Description = "Weekly planning", Start = new DateTime(2019, 10, 29, 9, 0, 0), End = new DateTime(2019, 10, 29, 10, 30, 0) },
        new() { TaskID = 2, Title = "Review", Description = "Code review", Start = new DateTime(2019, 10, 29, 11, 0, 0), End = new DateTime(2019, 10, 29, 12, 0, 0) },
        new() { TaskID = 3, Title = "Call", Description = "Customer call", Start = new DateTime(2019, 10, 29, 14, 0, 0), End = new DateTime(2019, 10, 29, 14, 30, 0) }
    };
    /// <summary>
    /// Starts at the highest seeded TaskID, so the first created event gets 4 and no id repeats
    /// across both lists, which lets Delete remove a match from each.
    /// </summary>
    private static int lastId = 3;

    public IActionResult Index() => View();

    public IActionResult Read()
    {
        lock (Sync)
        {
            // The items are copied into the result while the lock is held, because the JsonResult
            // is serialized only after the action returns, outside the lock.
            return Json(Events.ToDataSourceResult());
        }
    }

    public IActionResult Read_Grid()
    {
        lock (Sync)
        {
            return Json(Tasks.ToDataSourceResult());
        }
    }

    public IActionResult Create(SchedulerEventModel task)
    {
        if (ModelState.IsValid)
        {
            lock (Sync)
            {
                task.TaskID = ++lastId;
                Events.Add(task);
            }
        }
        return Json(new[] { task }.ToDataSourceResult(ModelState));
    }

    public IActionResult Update(SchedulerEventModel task)
    {
        if (ModelState.IsValid)
        {
            lock (Sync)
            {
                var index = Events.FindIndex(e => e.TaskID == task.TaskID);
                // A TaskID not in Events, such as a pending task's, changes nothing, yet the
                // posted item is still echoed back.
                if (index >= 0)
                {
                    Events[index] = task;
                }
            }
        }
        return Json(new[] { task }.ToDataSourceResult(ModelState));
    }

    public IActionResult Delete(SchedulerEventModel task)
    {
        lock (Sync)
        {
            Events.RemoveAll(e => e.TaskID == task.TaskID);
            Tasks.RemoveAll(t => t.TaskID == task.TaskID);
        }
        return Json(new[] { task }.ToDataSourceResult(ModelState));
    }
}
