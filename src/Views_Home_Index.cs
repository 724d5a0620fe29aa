/*
 * Renders the home page: it sets the page title, then writes a Kendo Scheduler, two line breaks, a
 * Kendo Grid and a script, in that order. Both widgets bind to the same event model. The scheduler
 * reads and saves through the Home Read, Create, Update and Delete actions. The grid reads from
 * Read_Grid and deletes through Delete. The script lets a grid row be dragged onto a scheduler
 * slot, which moves that task from the list into the calendar. The names passed to Name, DataBound
 * and Error must match the element ids and function names the script uses.
 */
#pragma warning disable 1591
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCore.Views_Home_Index), @"mvc.1.0.view", @"/Views/Home/Index.cshtml")]

namespace AspNetCore
{
    #line hidden
     using System;
    #line 1 "160faef3c1509199700f79037eb44dbda0310cf4" 
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    
    #line default
    #line hidden
    #line 2 "155f2ee3a39fc1ce5ede83ad7ca6d3b293dfc4a1" 
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    
    #line default
    #line hidden
    #line 3 "dc7547465ef5bd10775cbe418a1650e5082744f0" 
    using TelerikAspNetCoreApp136;
    
    #line default
    #line hidden
    #line 1 "93a91f70e6fde3c917bf391510ddb5d8f0d3bad6" 
    using Kendo.Mvc.UI;
    
    #line default
    #line hidden
    #line 4 "9a584c6bf479feb9b91b3335ccfecd18a031b30a" 
    using Kendo.Mvc.UI.Fluent;
    
    #line default
    #line hidden
    #line 5 "2b78bd9c08fce3be34dfbce2520826d97438c169" 
    using Kendo.Mvc.Extensions;
    
    #line default
    #line hidden
    #line 6 "17ae67fb572f94bb4c5b00400ab41576445d807f" 
    
    #line default
    #line hidden
    #line 7 "f68f4049e8ee20881ffcb78e154e383476cc6a06" 
    
    #line default
    #line hidden
    #line 8 "c07e7cec8abe49fa648ee03cf87a5d255a3db15f" 
    
    #line default
    #line hidden
    #line 9 "ba20f22e9e208d5bbe9b96df9e380d021adf9016" 
    
    #line default
    #line hidden
#line 1 "ca9749c79770d78395adea51597e4da896b0f3c8"
using Microsoft.AspNetCore.Html;

#line default
#line hidden
#line 2 "ca9749c79770d78395adea51597e4da896b0f3c8"
using Microsoft.AspNetCore.Mvc.Razor.TagHelpers;

#line default
#line hidden

    /// <summary>
    /// Records a SHA1 hash for each of the two source files, the page and the shared imports.
    /// </summary>
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"160faef3c1509199700f79037eb44dbda0310cf4", @"/Views/Home/Index.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"ca9749c79770d78395adea51597e4da896b0f3c8", @"/Views/_ViewImports.cshtml")]
    public class Views_Home_Index : Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Runs straight through with no awaits, which is why the warning about an async method
        /// without await is turned off around it. All output is written to the page in source
        /// order.
        /// </summary>
        public override async Task ExecuteAsync()
        {
#line 2 "/Views/Home/Index.cshtml"
  
    // Stored in ViewData rather than written to the page, so it produces no output here. Code that
    // reads ViewData["Title"] later in the same request gets "Home Page".
    ViewData["Title"] = "Home Page";


#line default
#line hidden

            WriteLiteral("\r\n");
#line 7 "/Views/Home/Index.cshtml"
// The name "scheduler" becomes the element id that the script finds with $("#scheduler"). Height
// 500 fixes the widget's height. The onDataBound handler re-attaches the drop area after each
// bind. Url.Action resolves each CRUD endpoint once, when the page renders. Destroy posts to the
// Delete action, not to one named Destroy.
Write(Html.Kendo().Scheduler<TelerikAspNetCoreApp136.Models.SchedulerEventModel>()
	  .Name("scheduler")
	  .Date(new DateTime(2019, 10, 29))
	  .StartTime(new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 2, 0, 0))
	  .Height(500)
	  .Views(views =>
	  {
		  views.DayView();
		  // Only the week view is marked selected, so the scheduler opens on the week. Day and
		  // month stay available as tabs.
		  views.WeekView(weekView => weekView.Selected(true));
		  views.MonthView();
	  })
	  .Events(e => e.DataBound("onDataBound"))
	  .DataSource(d => d
		  .Model(m => {
			  // TaskID is the key the data source uses to match server responses to items, and to
			  // decide whether an added item is new or already saved.
			  m.Id(f => f.TaskID);
			  m.Field(f => f.Title).DefaultValue("No title");
			  // An event that is added without an owner gets owner 1. The event object built in
			  // the drop handler sets no owner, so this default applies to it.
			  m.Field(f => f.OwnerID).DefaultValue(1);
			  // Ties each occurrence exception to the recurring event it belongs to.
			  m.RecurrenceId(f => f.RecurrenceID);
		  })
		  .Events(e => e.Error("error_handler"))
		  .Read(read => read.Url(Url.Action("Read", "Home")))
		  .Create(create => create.Url(Url.Action("Create", "Home")))
		  .Destroy(destroy => destroy.Url(Url.Action("Delete", "Home")))
		  .Update(update => update.Url(Url.Action("Update", "Home")))
	  )
);

#line default
#line hidden
            // Separates the scheduler and the grid on the page with two line breaks.
            WriteLiteral("\r\n<br />\r\n<br />\r\n");
#line 34 "/Views/Home/Index.cshtml"
// The name "grid" must match the id the script uses. Selectable enables the single selected row
// that the drop handler reads with grid.select(). The Ajax data source runs only reads and
// deletes, so rows can't be created or edited from the grid.
Write(Html.Kendo().Grid<TelerikAspNetCoreApp136.Models.SchedulerEventModel>()
	  .Name("grid")
	  .Scrollable()
	  .Columns(columns =>
	  {
		  columns.Bound(c => c.Title);
		  columns.Bound(c => c.Description);
		  // HH gives a 24-hour clock, so 2 PM shows as 14:00. The same pattern is used for End on
		  // the next line, which keeps the two columns aligned.
		  columns.Bound(c => c.Start).Format("{0:yyyy/MM/dd HH:mm}");
		  columns.Bound(c => c.End).Format("{0:yyyy/MM/dd HH:mm}");
	  })
	  .Selectable()
	  .DataSource(d => d.Ajax()
		  .Model(m => {
			  // The same key as the scheduler uses. Removing a row and syncing then sends that
			  // row's TaskID to the Delete action.
			  m.Id(f => f.TaskID);
			  // Applies only to rows the data source creates without a title. Rows read from the
			  // server keep whatever Title they already carry.
			  m.Field(f => f.Title).DefaultValue("No title");
		  })
		  .Events(e => e.Error("error_handler"))
		  .Read("Read_Grid", "Home")
		  .Destroy("Delete", "Home")
	  )
);

#line default
#line hidden
            // The drop handler takes the task from the grid's selected row, which the drag hint
            // selects. A drop without a selected row, or outside a slot, does nothing. The booked
            // event keeps the task's duration from the slot's start: a 09:00–10:30 task dropped on
            // a 14:00 slot becomes 14:00–15:30. A drop on an all-day slot makes an all-day event.
            // The scheduler re-renders its view content on every data bind, so the drop area is
            // attached again in onDataBound. The error handler, on both data sources, alerts every
            // server message. On a scheduler error it then cancels the scheduler's next
            // dataBinding once, so the failed change is not shown.
            WriteLiteral(@"

<script>
	  function onDataBound(e) {
        createDropArea(this);
    }

    function createDropArea(scheduler) {
        scheduler.view().content.kendoDropTargetArea({
            filter: "".k-scheduler-table td, .k-event"",
            drop: function (e) {
                var grid = $(""#grid"").data(""kendoGrid"");
                var scheduler = $(""#scheduler"").data(""kendoScheduler"");

                var offset = $(e.dropTarget).offset();
     
                var slot = scheduler.slotByPosition(offset.left, offset.top);
                var dataItem = grid.dataItem(grid.select());

                if (dataItem && slot) {
                    var newEvent = {
                        title: dataItem.Title,
                        end: new Date(slot.startDate.getTime() + (dataItem.End - dataItem.Start)),
                        start: slot.startDate,
                        isAllDay: slot.isDaySlot,
                        description: dataItem.Description
                    };

                  ");
            // The task is removed from the list and deleted on the server before the booked copy
            // is added and saved to the scheduler. Reading the grid again once the delete is done
            // refreshes the list from the server.
            WriteLiteral(@"  //delete current event:
                    grid.dataSource.remove(dataItem);
                    grid.dataSource.sync().always(function () {
                        grid.dataSource.read();
                    });

                    //Save the new event and sync it with server:
                    scheduler.dataSource.add(newEvent);
                    scheduler.dataSource.sync();
                }

            }
        });
    }

    $(function () {
        var grid = $(""#grid"").data(""kendoGrid"");

        grid.table.kendoDraggable({
            filter: ""tbody > tr"",
            dragstart: function (e) {
				var gridRowOffset = grid.tbody.find(""tr:first"").offset();

                //add margin to position correctly the tooltip under the pointer
                $(""#dragTooltip"").css(""margin-left"", e.clientX - gridRowOffset.left - 50);
            },
            hint: function (row) {
    
                //remove old selection
                row.parent().find("".k-state-selected"").each(function () {
                    $(this).removeClass(""k-state-selected"")
                })
    
                //add selected class to the current row
                row.addClass(""k-state-selected"");
    
                var dataItem = grid.dataItem(row);
    
                var tooltipHtml = ""<div class='k-event' id='dragTooltip'><div class='k-event-template'>"" +
                            kendo.format(""{0:t} - {1:t}"", dataItem.Start, dataItem.End) +
                            ""</div><div class='k-event-template'>"" + kendo.htmlEncode(dataItem.Title) +
                            ""</div></div>"";
    
                return $(tooltipHtml).css(""width"", 300);
            }
        });
    })

    function error_handler(e) {
        if (e.errors) {
            var message = ""Errors:\n"";
            $.each(e.errors, function (key, value) {
                if ('errors' in value) {
                    $.each(value.errors, function () {
                        message += this + ""\n"";
                    });
                }
            });
            alert(message);

            var scheduler = $(""#scheduler"").data(""kendoScheduler"");
            if (this === scheduler.dataSource) {
                scheduler.one(""dataBinding"", function (e) {
                    //prevent saving if server error is thrown
                    e.preventDefault();
                })
            }
        }
    }
</script>
");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Properties marked this way are filled in by dependency injection before the page runs.
        /// Their setters are private, so the page itself never replaces them.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; }
        /// <summary>
        /// Used only to build the scheduler's four endpoint URLs. If an action and controller pair
        /// can't be matched to a route, Url.Action returns null instead of a URL.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; }
        /// <summary>
        /// Provides the Html.Kendo() entry point that both widget builders start from.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<dynamic> Html { get; private set; }
    }
}
#pragma warning restore 1591
