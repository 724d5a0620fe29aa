/*
 * Starts the app in memory through WebApplicationFactory and talks to it over HTTP: one test reads
 * the scripts the home page writes, and the others post forms to the Home actions and inspect the
 * JSON envelope. Post fails the test on any non-success status, and Read takes the envelope's Data
 * array. The controller's lists are static and shared, so the tests look ids up at run time.
 */
using System.Text.Json;
using Microsoft.AspNetCore.Mvc.Testing;
using TelerikAspNetCoreApp136.Controllers;
using Xunit;

namespace TelerikAspNetCoreApp136.Tests;

// One class, so the app's in-memory data is used by one test at a time.
public class HomeControllerTests(WebApplicationFactory<HomeController> factory) : IClassFixture<WebApplicationFactory<HomeController>>
{
    private readonly HttpClient client = factory.CreateClient();

    [Fact]
    public async Task HomePageStartsSchedulerAndGrid()
    {
        var page = await client.GetStringAsync("/");
        var today = DateTime.Today;

        Assert.Contains("href=\"/lib/kendo.css\"", page);
        Assert.Contains("src=\"/lib/kendo.js\"", page);
        (await client.GetAsync("/lib/kendo.css")).EnsureSuccessStatusCode();
        (await client.GetAsync("/lib/kendo.js")).EnsureSuccessStatusCode();
        // JavaScript months count from zero, so a DateTime in month 10 is written with 9.
        // StartTime is expected at 2:00 on today's date, so that part of the expected text is
        // built at run time.
        Assert.Contains($"kendoScheduler({{\"date\":new Date(2019,9,29,0,0,0),\"startTime\":new Date({today.Year},{today.Month - 1},{today.Day},2,0,0),", page);
        Assert.Contains("{\"type\":\"week\",\"selected\":true}", page);
        Assert.Contains("\"dataBound\":onDataBound", page);
        // Scheduler fields are camelCase, and each keeps its declared name in from, since that is
        // how the name arrives in the JSON once Program.cs turns off the naming policy.
        Assert.Contains("\"id\":\"taskID\",\"fields\":{\"taskID\":{\"from\":\"TaskID\",\"type\":\"number\"},\"title\":{\"from\":\"Title\"", page);
        Assert.Contains("\"recurrenceId\":{\"from\":\"RecurrenceID\"", page);
        Assert.Contains("kendoGrid({\"scrollable\":true,\"columns\":[{\"field\":\"Title\"},{\"field\":\"Description\"},"
            + "{\"field\":\"Start\",\"format\":\"{0:yyyy/MM/dd HH:mm}\"},{\"field\":\"End\",\"format\":\"{0:yyyy/MM/dd HH:mm}\"}]", page);
        Assert.Contains("\"Start\":{\"type\":\"date\"}", page);
        Assert.Contains("error_handler,\"type\":\"aspnetmvc-ajax\",\"transport\":{\"read\":{\"url\":\"/Home/Read\"}", page);
        Assert.Contains("error_handler,\"type\":\"aspnetmvc-ajax\",\"transport\":{\"read\":{\"url\":\"/Home/Read_Grid\"}", page);
    }

    [Fact]
    public async Task DeletedTaskLeavesThePendingTasks()
    {
        // Takes whichever task comes first, since the shared list may already have lost a task to
        // another test.
        var id = Id((await Read("Read_Grid"))[0]);

        await Post("Delete", "TaskID=" + id);

        Assert.DoesNotContain(await Read("Read_Grid"), t => Id(t) == id);
    }

    [Fact]
    public async Task EventIsBookedEditedAndDeleted()
    {
        // The posted TaskID of 0 is replaced by the server's counter, so the id read back must
        // differ from it.
        var id = Id((await Post("Create", "TaskID=0&Title=Booked&Start=10/29/2019 4:00 AM&End=10/29/2019 5:30 AM")).GetProperty("Data")[0]);
        Assert.NotEqual(0, id);
        // A created event goes only to the booked events and never to the pending tasks.
        Assert.DoesNotContain(await Read("Read_Grid"), t => Id(t) == id);
        Assert.Contains(await Read("Read"), e => Id(e) == id);

        await Post("Update", $"TaskID={id}&Title=Moved&Start=10/30/2019 2:00 PM&End=10/30/2019 3:30 PM");
        Assert.Equal("Moved", Assert.Single(await Read("Read"), e => Id(e) == id).GetProperty("Title").GetString());

        await Post("Delete", "TaskID=" + id);
        Assert.DoesNotContain(await Read("Read"), e => Id(e) == id);
    }

    [Fact]
    public async Task EventWithABadDateReturnsTheErrorAndIsNotBooked()
    {
        var result = await Post("Create", "TaskID=0&Title=Unparsed&Start=not a date");

        // Binding fails on Start, so Errors holds, under the property name, an errors array with
        // the binder's message, and the event is not stored.
        Assert.Equal("The value 'not a date' is not valid for Start.", result.GetProperty("Errors").GetProperty("Start").GetProperty("errors")[0].GetString());
        Assert.DoesNotContain(await Read("Read"), e => e.GetProperty("Title").GetString() == "Unparsed");
    }

    private static int Id(JsonElement item) => item.GetProperty("TaskID").GetInt32();

    private async Task<JsonElement[]> Read(string action) => (await Post(action, "")).GetProperty("Data").EnumerateArray().ToArray();

    private async Task<JsonElement> Post(string action, string form)
    {
        var response = await client.PostAsync("/Home/" + action, new StringContent(form, null, "application/x-www-form-urlencoded"));
        return JsonDocument.Parse(await response.EnsureSuccessStatusCode().Content.ReadAsStringAsync()).RootElement;
    }
}
