var builder = WebApplication.CreateBuilder(args);
// The data sources read the names as declared: Data, Total, Errors, Title...
builder.Services.AddControllersWithViews().AddJsonOptions(o => o.JsonSerializerOptions.PropertyNamingPolicy = null);

var app = builder.Build();
app.UseStaticFiles();
app.MapDefaultControllerRoute();
app.Run();
