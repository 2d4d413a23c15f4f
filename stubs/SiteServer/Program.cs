// Stand-in for the site server, which can't be had here. It answers the routes that the device's
// *ServiceClient classes call, from what it was sent and what it stored (in memory), on the address
// that appsettings.json gives (127.0.0.1). A person's part in the back office (redeeming an
// activation code, entering settings and integrations) goes through the /backoffice routes;
// backoffice/ holds what a person enters there for one device (number 1) at one site.
using System.Net.WebSockets;
using System.Text.Json.Nodes;
using Dorroza.SiteServer;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddSingleton<SiteStore>();
var app = builder.Build();
var store = app.Services.GetRequiredService<SiteStore>();
var site = builder.Configuration.GetValue<Guid>("Site:Id");

// Standard authorization: a bearer token that authentication/ issued. Activation, registration,
// settings, site info, events, offset, day parts and prediction take Basic or no authorization, as
// their clients do.
app.Use(async (context, next) =>
{
    var path = context.Request.Path.Value ?? "";
    string[] open = ["/activations", "/authentication", "/settings", "/backoffice", "/siteInfo", "/events",
        "/offset", "/dayParts", "/durations", "/items"];
    var isRegister = path.StartsWith("/registrations") && HttpMethods.IsPost(context.Request.Method);
    if (open.Any(path.StartsWith) || isRegister || store.Authorize(context) != null)
    {
        await next();
        return;
    }
    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
});

// Notifications: the device holds a web socket open at the server's address (ws:// for http://),
// and while it is open the device counts the server as connected. The stand-in sends no
// notifications; it keeps the socket until the device closes it.
app.UseWebSockets();
app.Map("/", async (HttpContext context) =>
{
    if (!context.WebSockets.IsWebSocketRequest)
    {
        return Results.BadRequest();
    }

    using var socket = await context.WebSockets.AcceptWebSocketAsync();
    var buffer = new byte[1024];
    try
    {
        while (!(await socket.ReceiveAsync(buffer, context.RequestAborted)).CloseStatus.HasValue)
        {
        }

        await socket.CloseAsync(socket.CloseStatus!.Value, null, CancellationToken.None);
    }
    catch (WebSocketException)
    {
        // The device went away without the closing handshake (it stopped, or dropped a replaced socket).
    }

    return Results.Empty;
});

// Activation: a code that stays pending until it is redeemed in the back office.
app.MapPost("/activations/", (JsonObject request) => store.CreateActivation((string)request["systemId"]!));
app.MapPost("/activations/status", (JsonObject request) =>
    store.GetActivation((string)request["systemId"]!, (string)request["code"]!) is { } activation
        ? Results.Json(activation)
        : Results.NotFound());
app.MapPost("/backoffice/activations/{code}", (string code, int device) =>
    store.RedeemActivation(code, site, device) ? Results.Ok() : Results.NotFound());

// Registration and authentication of an activated device.
app.MapPost("/registrations/", (JsonObject request) => store.Register(request));
app.MapGet("/registrations/", (DateTimeOffset? updatedSince) => store.GetRegistrations(updatedSince));
app.MapDelete("/registrations/", (HttpContext context) =>
    store.Unregister(store.Authorize(context)!.Value) ? Results.Ok() : Results.NotFound());
app.MapPost("/authentication/", (JsonObject request) => store.Authenticate(request));
app.MapGet("/devices/", (DateTimeOffset? updatedSince) => store.GetDevices(updatedSince));

// Settings and integrations that the back office stored.
app.MapPut("/backoffice/settings/{type}", (string type, JsonArray records) => store.SetRecords("settings:" + type, records));
app.MapPost("/settings/", (JsonObject request) => store.GetSettings(request));
app.MapPut("/backoffice/applications", (JsonArray records) => store.SetRecords("applications", records));
app.MapPost("/applications/", (JsonArray known) => store.GetChanged("applications", known));
app.MapPut("/backoffice/siteInfo", (JsonObject info) => store.SetRecords("siteInfo", [info]));
app.MapGet("/siteInfo/", () => store.GetRecords("siteInfo").FirstOrDefault() is { } info ? Results.Json(info) : Results.NotFound());

// Messaging: texts and webhook requests are recorded, and the back office can read them.
app.MapPost("/texts/", (JsonObject request) => store.Append("texts", request));
app.MapPost("/webhooks/", (JsonObject request) => store.Append("webhooks", request));
app.MapPost("/webhooks/local", (JsonObject request) => store.Append("webhookAttempts", request));
app.MapGet("/backoffice/{service}", (string service) => store.GetRecords(service));

// Diagnostics uploads.
app.MapPost("/files/initiate", (JsonObject request) => store.InitiateUpload(request));
app.MapPost("/files/upload", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    using var part = new MemoryStream();
    await form.Files["file"]!.CopyToAsync(part);
    return store.UploadPart(Guid.Parse(form["uploadId"]!), int.Parse(form["number"]!), part.ToArray())
        ? Results.Ok() : Results.NotFound();
});
app.MapPost("/files/complete", (JsonObject request) => store.EndUpload((Guid)request["uploadId"]!, true) ? Results.Ok() : Results.NotFound());
app.MapPost("/files/abort", (JsonObject request) => store.EndUpload((Guid)request["uploadId"]!, false) ? Results.Ok() : Results.NotFound());

// Upgrades: the newest version the back office published for the device's platform, if newer;
// no content when there is none, which the device reads as no upgrade.
app.MapPut("/backoffice/upgrades", (JsonObject upgrade) => store.Append("upgrades", upgrade));
app.MapPost("/upgrades/", (JsonObject device) => store.GetUpgrade(device) is { } upgrade ? Results.Json(upgrade) : Results.NoContent());

// Historical data, events and prediction records pushed by the device.
foreach (var service in new[] { "orders", "orderUpdates", "orderProductions", "orderItemProductions", "productionItems", "dayParts" })
{
    app.MapPost($"/{service}/", (JsonArray records) => store.Push(service, records));
    app.MapGet($"/{service}/lastPush", () => store.LastPush(service));
}
app.MapPost("/events/", (JsonArray events) => { store.Push("events", events); return true; });
app.MapPost("/events/getEvents", (JsonObject request) => store.GetEvents(request));
app.MapPost("/events/ignore", (JsonArray events) => store.Push("ignoredEvents", events));
app.MapGet("/events/getSummary", () => store.GetEventSummary());
app.MapGet("/offset/", () => store.GetRecords("offset").LastOrDefault()?["offset"]);
app.MapPost("/offset/", (DateTimeOffset offset) => store.Append("offset", new JsonObject { ["offset"] = offset }));

// Advance orders that the devices push, and what each side lacks after a reconcile.
app.MapPost("/advanceOrders/", (JsonArray orders) => store.Upsert("advanceOrders", orders));
app.MapPost("/advanceOrders/get", (JsonArray requests) => store.GetByIds("advanceOrders", requests));
app.MapPost("/advanceOrders/reconcile", (JsonObject request) => store.Reconcile("advanceOrders", request));
foreach (var service in new[] { "durations", "items" })
{
    app.MapPut($"/backoffice/{service}", (JsonArray records) => store.SetRecords(service, records));
    app.MapPost($"/{service}/", (JsonObject request) => store.GetPage(service, request));
}

app.Run();
