// Stand-in for the site server, which can't be had here. It answers the routes that the device's
// *ServiceClient classes call, from what it was sent and what it stored (in memory), on the address
// that appsettings.json gives (127.0.0.1). A person's part in the back office (redeeming an
// activation code, entering settings and integrations) goes through the /backoffice routes;
// backoffice/ holds what a person enters there for one device (number 1) at one site. What the
// back office stores for the devices is announced to them by notification, as the site does.
using System.Text.Json.Nodes;
using Dorroza;
using Dorroza.Api.Order.Notification.Site;
using Dorroza.Authentication.Site;
using Dorroza.Integrations.Site;
using Dorroza.Prediction.Site;
using Dorroza.Registration.Site;
using Dorroza.Settings.Notification.Site;
using Dorroza.Site;
using Dorroza.SiteServer;
using Dorroza.Upgrade.Site;
using Dorroza.Webhooks.Inbound;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http.Extensions;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddSingleton<SiteStore>();
builder.Services.AddSingleton<Notifications>();
// The project's own parsers of inbound webhooks, whose host is the site server.
builder.Services.AddSharedServices().AddInboundWebhooks();
var app = builder.Build();
var store = app.Services.GetRequiredService<SiteStore>();
var notifications = app.Services.GetRequiredService<Notifications>();
var site = builder.Configuration.GetValue<Guid>("Site:Id");

// Standard authorization: a bearer token that authentication/ issued. Activation, registration,
// settings, site info, events, offset, day parts and prediction take Basic or no authorization, as
// their clients do; inbound webhooks carry their own signature.
app.Use(async (context, next) =>
{
    var path = context.Request.Path.Value ?? "";
    string[] open = ["/activations", "/authentication", "/settings", "/backoffice", "/siteInfo", "/events",
        "/offset", "/dayParts", "/durations", "/items"];
    var isRegister = path.StartsWith("/registrations") && HttpMethods.IsPost(context.Request.Method);
    var isAnonymous = context.GetEndpoint()?.Metadata.GetMetadata<IAllowAnonymous>() != null;
    if (open.Any(path.StartsWith) || isRegister || isAnonymous || store.Authorize(context) != null)
    {
        await next();
        return;
    }
    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
});

// Notifications: the device holds a web socket open at the server's address (ws:// for http://),
// and while it is open the device counts the server as connected. The site sends notifications on
// it, and the device acknowledges those that ask for it. The back office sends one of a type (its
// full name, as the device reads it) with a message, to one device or to all that are connected.
app.UseWebSockets();
app.Map("/", async (HttpContext context) =>
{
    if (!context.WebSockets.IsWebSocketRequest)
    {
        return Results.BadRequest();
    }

    using var socket = await context.WebSockets.AcceptWebSocketAsync();
    await notifications.RunAsync(socket, store.Authorize(context)!.Value, context.RequestAborted);
    return Results.Empty;
});
app.MapPost("/backoffice/notifications/{type}", async (string type, int? device, JsonObject? message) =>
    new JsonObject { ["sent"] = await notifications.SendAsync(type, message ?? [], device) });

// Activation: a code that stays pending until it is redeemed in the back office.
app.MapPost("/activations/", (JsonObject request) => store.CreateActivation((string)request["systemId"]!));
app.MapPost("/activations/status", (JsonObject request) =>
    store.GetActivation((string)request["systemId"]!, (string)request["code"]!) is { } activation
        ? Results.Json(activation)
        : Results.NotFound());
app.MapPost("/backoffice/activations/{code}", (string code, int device) =>
    store.RedeemActivation(code, site, device) ? Results.Ok() : Results.NotFound());

// Registration and authentication of an activated device.
app.MapPost("/registrations/", async (JsonObject request) =>
{
    var result = store.Register(request);
    if ((int)result["resultCode"]! == 0)
    {
        await notifications.SendAsync(new DeviceRegistrationsChangedMessage());
    }

    return result;
});
app.MapGet("/registrations/", (DateTimeOffset? updatedSince) => store.GetRegistrations(updatedSince));
app.MapDelete("/registrations/", async (HttpContext context) =>
{
    if (!store.Unregister(store.Authorize(context)!.Value))
    {
        return Results.NotFound();
    }

    await notifications.SendAsync(new DeviceRegistrationsChangedMessage());
    return Results.Ok();
});
app.MapPost("/authentication/", (JsonObject request) => store.Authenticate(request));
app.MapGet("/devices/", (DateTimeOffset? updatedSince) => store.GetDevices(updatedSince));

// Settings and integrations that the back office stored. A device entered in the Device settings
// gets the site's record of it, with its auth code, as a registration does.
app.MapPut("/backoffice/settings/{type}", async (string type, JsonArray records) =>
{
    store.SetRecords("settings:" + type, records);
    foreach (var number in type == "Device" ? records.Select(i => (int)i!["number"]!) : [])
    {
        if (store.EnterDevice(number))
        {
            await notifications.SendAsync(new DeviceChangedMessage(number));
        }
    }

    await notifications.SendAsync(new SettingsChangedMessage([type]));
});
app.MapPost("/settings/", (JsonObject request) => store.GetSettings(request));
app.MapPut("/backoffice/applications", async (JsonArray records) =>
{
    store.SetRecords("applications", records);
    await notifications.SendAsync(new ApplicationsChangedMessage());
});
app.MapPost("/applications/", (JsonArray known) => store.GetChanged("applications", known));
app.MapPut("/backoffice/siteInfo", async (JsonObject info) =>
{
    store.SetRecords("siteInfo", [info]);
    await notifications.SendAsync(new SiteInfoChangedMessage());
});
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
app.MapPut("/backoffice/upgrades", async (JsonObject upgrade) =>
{
    store.Append("upgrades", upgrade);
    await notifications.SendAsync(new UpgradeAvailableMessage());
});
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
app.MapPut("/backoffice/durations", async (JsonArray records) =>
{
    store.SetRecords("durations", records);
    await notifications.SendAsync(new DurationsChangedMessage());
});
app.MapPut("/backoffice/items", async (JsonArray records) =>
{
    store.SetRecords("items", records);
    await notifications.SendAsync(new ItemsChangedMessage());
});
foreach (var service in new[] { "durations", "items" })
{
    app.MapPost($"/{service}/", (JsonObject request) => store.GetPage(service, request));
}

// Inbound webhooks of an ordering platform: the project's parser reads the route and the payload,
// signed with the webhook secret of one of the applications, and the site hands the order, or
// its cancellation, to the devices as that application's.
app.MapPost("/webhooks/{integrator}/{brand}", async (string integrator, string brand, HttpRequest request, IWebhookParser parser) =>
{
    var route = parser.ParseRoute(integrator, brand);
    if (route.Integrator is not { } known || route.Brand == null)
    {
        return Results.NotFound();
    }

    var payload = await new StreamReader(request.Body).ReadToEndAsync();
    var result = new ParsePayloadResult(ParsePayloadResultCode.SignatureInvalid);
    var application = Guid.Empty;
    foreach (var record in store.GetRecords("applications").Where(i => (bool?)i["isEnabled"] == true))
    {
        result = parser.ParsePayload(payload, request.Headers, known, request.GetEncodedUrl(), (string?)record["webhookSecret"] ?? "");
        application = (Guid)record["id"]!;
        if (result.Code != ParsePayloadResultCode.SignatureInvalid)
        {
            break;
        }
    }

    switch (result.Code, result.Type)
    {
        case (ParsePayloadResultCode.SignatureInvalid, _):
            return Results.Unauthorized();
        case (not ParsePayloadResultCode.Success, _):
            return Results.BadRequest(result.Code.ToString());
        case (_, WebhookType.OrderPlaced):
            var id = Guid.NewGuid();
            store.Append("webhookOrders", new JsonObject { ["id"] = id, ["integrationOrderId"] = result.Order!.IntegrationOrderId, ["application"] = application });
            await notifications.SendAsync(new SubmitOrderMessage(result.Order, id, application, DateTimeOffset.UtcNow));
            return Results.Ok(new JsonObject { ["id"] = id });
        case (_, WebhookType.OrderCancelled):
            if (store.GetRecords("webhookOrders").LastOrDefault(i => (string?)i["integrationOrderId"] == result.CancelledOrder!.IntegrationOrderId) is not { } order)
            {
                return Results.NotFound();
            }

            await notifications.SendAsync(new CancelOrderMessage((Guid)order["id"]!, (Guid)order["application"]!, DateTimeOffset.UtcNow));
            return Results.Ok(new JsonObject { ["id"] = order["id"]!.DeepClone() });
        default:
            return Results.Ok();
    }
}).AllowAnonymous();

app.Run();
