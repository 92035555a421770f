// Stand-in of the utility's consumer-portal (ASMX) and SMP/OData servers for local runs and tests: start-up and routes.
// Run: dotnet run --project stubs/ConsumerPortal -- --urls http://127.0.0.1:5080 [--data FILE]
using System.Globalization;
using ConsumerPortal;
using Microsoft.AspNetCore.Http.Features;

// Paths of URLS.BaseURL_Prod, URLS.BaseURL_Test_SmartMeter and ApplicationSettings.HOST; the app
// swaps only their scheme and host for this server's.
const string AsmxPath = "/appweb/consumerdetails.asmx";
const string SmartMeterPath = "/appweb/consumerdetails.asmx";
const string SmpPath = "";

CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

var builder = WebApplication.CreateBuilder(args);
// Photos arrive as Base64 form values.
builder.Services.Configure<FormOptions>(o => o.ValueLengthLimit = 32 * 1024 * 1024);

var file = builder.Configuration["data"];
if (string.IsNullOrEmpty(file))
{
    file = new[] { Path.Combine(builder.Environment.ContentRootPath, "data.json"), Path.Combine(AppContext.BaseDirectory, "data.json") }.FirstOrDefault(File.Exists) ?? "data.json";
}
var portal = new Portal(file);
Console.WriteLine("Data: " + Path.GetFullPath(file));

var app = builder.Build();

app.MapPost(AsmxPath + "/{method}", (HttpContext http, string method) => Asmx.Post(http, method, portal));
app.MapGet(SmartMeterPath + "/{method}", (HttpContext http, string method) => Asmx.Get(http, method, portal));
app.MapPost(SmpPath + "/odata/applications/latest/{application}/Connections", (HttpContext http, string application) => OData.Register(http, application, portal));
app.MapGet(SmpPath + "/{service}/{set}", (HttpContext http, string service, string set) => OData.Get(http, service, set, portal));
app.MapPost(SmpPath + "/{service}/{set}", (HttpContext http, string service, string set) => OData.Post(http, service, set, portal));
app.MapGet("/images/{name}", (string name) =>
{
    lock (portal.Lock)
    {
        return portal.Images.TryGetValue(name, out var image) ? Results.Bytes(image.Bytes, image.ContentType) : Results.NotFound();
    }
});
app.MapGet("/banners/{n}.png", (int n) => Results.Bytes(Convert.FromBase64String(portal.Data.BannerPng), "image/png"));

app.Run();
