// Stand-in for the Kendo UI server wrappers (Kendo.Mvc), which NuGet does not serve: only the members that the
// home view and HomeController call. A widget writes a div and the script that starts it.
using System.Collections;
using System.Linq.Expressions;
using System.Text.Encodings.Web;
using System.Text.Json;
using Kendo.Mvc.UI;
using Kendo.Mvc.UI.Fluent;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.Routing;

namespace Kendo.Mvc.UI
{
    public static class HtmlHelperExtensions
    {
        public static WidgetFactory Kendo(this IHtmlHelper html) => new WidgetFactory(html);
    }

    public class WidgetFactory(IHtmlHelper html)
    {
        public WidgetBuilder<T> Scheduler<T>() => new WidgetBuilder<T>(html, "kendoScheduler", true);

        public WidgetBuilder<T> Grid<T>() => new WidgetBuilder<T>(html, "kendoGrid", false);
    }

    public class DataSourceResult
    {
        public IEnumerable Data { get; set; }
        public int Total { get; set; }
        public object Errors { get; set; }
    }
}

namespace Kendo.Mvc.UI.Fluent
{
    // A JS object literal: an HtmlString is written as bare code (a handler), the rest as JSON.
    public class Options
    {
        private readonly Dictionary<string, object> options = new();

        internal Options Set(string key, object value) => With(this, o => o.options[key] = value);

        public Options Selected(bool selected) => Set("selected", selected);

        public Options Format(string format) => Set("format", format);

        public Options Url(string url) => Set("url", url);

        public Options DefaultValue(object value) => Set("defaultValue", value);

        public Options DataBound(string handler) => Set("dataBound", new HtmlString(handler));

        public Options Error(string handler) => Set("error", new HtmlString(handler));

        public override string ToString() => "{" + string.Join(",", options.Select(o => Js(o.Key) + ":" + Js(o.Value))) + "}";

        internal static TValue With<TValue>(TValue value, Action<TValue> configure)
        {
            configure(value);
            return value;
        }

        private static string Js(object value) => value switch
        {
            DateTime d => $"new Date({d.Year},{d.Month - 1},{d.Day},{d.Hour},{d.Minute},{d.Second})",
            HtmlString code => code.Value,
            Options o => o.ToString(),
            IEnumerable<Options> list => "[" + string.Join(",", list) + "]",
            _ => JsonSerializer.Serialize(value)
        };
    }

    public class WidgetBuilder<T>(IHtmlHelper html, string plugin, bool camelCase) : Options, IHtmlContent
    {
        private string name;

        public WidgetBuilder<T> Name(string name) => With(this, w => w.name = name);

        private WidgetBuilder<T> Option(string key, object value) => With(this, w => w.Set(key, value));

        public WidgetBuilder<T> Date(DateTime date) => Option("date", date);

        public WidgetBuilder<T> StartTime(DateTime startTime) => Option("startTime", startTime);

        public WidgetBuilder<T> Height(int height) => Option("height", height);

        public WidgetBuilder<T> Scrollable() => Option("scrollable", true);

        public WidgetBuilder<T> Selectable() => Option("selectable", "row");

        public WidgetBuilder<T> Views(Action<SchedulerViewFactory> configure) => Option("views", With(new SchedulerViewFactory(), configure));

        public WidgetBuilder<T> Columns(Action<GridColumnFactory<T>> configure) => Option("columns", With(new GridColumnFactory<T>(), configure));

        public WidgetBuilder<T> Events(Action<Options> configure) => With<WidgetBuilder<T>>(this, configure);

        public WidgetBuilder<T> DataSource(Action<DataSourceBuilder<T>> configure) =>
            Option("dataSource", With(new DataSourceBuilder<T>(html, camelCase), configure));

        public void WriteTo(TextWriter writer, HtmlEncoder encoder) =>
            writer.Write($"<div id=\"{name}\"></div><script>jQuery(function(){{jQuery(\"#{name}\").{plugin}({this});}});</script>");
    }

    public class SchedulerViewFactory : List<Options>
    {
        public void DayView() => Add(new Options().Set("type", "day"));

        public void WeekView(Action<Options> configure) => Add(Options.With(new Options().Set("type", "week"), configure));

        public void MonthView() => Add(new Options().Set("type", "month"));
    }

    public class GridColumnFactory<T> : List<Options>
    {
        public Options Bound<TValue>(Expression<Func<T, TValue>> property) =>
            Options.With(new Options().Set("field", DataSourceBuilder<T>.NameOf(property)), Add);
    }

    // The model lists every public property of T as a field; the scheduler reads them in camelCase.
    public class DataSourceBuilder<T>(IHtmlHelper html, bool camelCase) : Options
    {
        private readonly Options transport = new();
        private readonly Dictionary<string, Options> fields = typeof(T).GetProperties().ToDictionary(p => p.Name, p => TypedField(p.PropertyType, camelCase ? p.Name : null));
        private string id;
        private string recurrenceId;

        public DataSourceBuilder<T> Ajax() => this;

        public DataSourceBuilder<T> Model(Action<DataSourceBuilder<T>> configure)
        {
            configure(this);
            var model = new Options().Set("id", FieldName(id)).Set("fields", fields.Aggregate(new Options(), (all, f) => all.Set(FieldName(f.Key), f.Value)));
            return With(this, d => d.Set("schema", new Options().Set("data", "Data").Set("total", "Total").Set("errors", "Errors").Set("model", model)));
        }

        public void Id<TValue>(Expression<Func<T, TValue>> property) => id = NameOf(property);

        public Options Field<TValue>(Expression<Func<T, TValue>> property) => fields[NameOf(property)];

        public void RecurrenceId<TValue>(Expression<Func<T, TValue>> property) => recurrenceId = NameOf(property);

        public DataSourceBuilder<T> Events(Action<Options> configure) => With<DataSourceBuilder<T>>(this, configure);

        public DataSourceBuilder<T> Read(Action<Options> configure) => Operation("read", configure);

        public DataSourceBuilder<T> Read(string action, string controller) => Operation("read", action, controller);

        public DataSourceBuilder<T> Create(Action<Options> configure) => Operation("create", configure);

        public DataSourceBuilder<T> Update(Action<Options> configure) => Operation("update", configure);

        public DataSourceBuilder<T> Destroy(Action<Options> configure) => Operation("destroy", configure);

        public DataSourceBuilder<T> Destroy(string action, string controller) => Operation("destroy", action, controller);

        internal static string NameOf<TValue>(Expression<Func<T, TValue>> property) => ((MemberExpression)property.Body).Member.Name;

        private DataSourceBuilder<T> Operation(string name, string action, string controller) => Operation(name, operation => operation.Url(
            html.ViewContext.HttpContext.RequestServices.GetRequiredService<IUrlHelperFactory>().GetUrlHelper(html.ViewContext).Action(action, controller)));

        private DataSourceBuilder<T> Operation(string name, Action<Options> configure) =>
            With(this, d => d.Set("type", "aspnetmvc-ajax").Set("transport", transport.Set(name, With(new Options(), configure))));

        private string FieldName(string property) =>
            !camelCase ? property : property == recurrenceId ? "recurrenceId" : JsonNamingPolicy.CamelCase.ConvertName(property);

        private static Options TypedField(Type type, string from)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            var field = from == null ? new Options() : new Options().Set("from", from);
            return field.Set("type", type == typeof(DateTime) ? "date" : type == typeof(bool) ? "boolean" : type.IsPrimitive ? "number" : "string");
        }
    }
}

namespace Kendo.Mvc.Extensions
{
    public static class QueryableExtensions
    {
        /// <summary>
        /// This stub returns every item and applies no paging, sorting, filtering or grouping,
        /// unlike Kendo's ToDataSourceResult, which applies those from a DataSourceRequest.
        /// </summary>
        public static DataSourceResult ToDataSourceResult(this IEnumerable data, ModelStateDictionary modelState = null)
        {
            var items = data.Cast<object>().ToList();
            return new DataSourceResult
            {
                Data = items,
                Total = items.Count,
                Errors = modelState?.IsValid != false ? null : modelState.Where(s => s.Value.Errors.Count > 0)
                    .ToDictionary(s => s.Key, s => new { errors = s.Value.Errors.Select(e => e.ErrorMessage) })
            };
        }
    }
}
