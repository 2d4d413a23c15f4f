using System.Collections.Concurrent;
using System.Net;
using System.Text.Json.Nodes;
using Dorroza.Integrations;
using Dorroza.Integrations.Site;
using Dorroza.Messaging;
using Dorroza.Messaging.Texts;
using Dorroza.Messaging.Webhooks;
using Dorroza.Ordering;
using Dorroza.Ordering.AdvanceOrders.Changes;
using Dorroza.SiteInfo;
using Dorroza.State;
using Dorroza.State.Commands;
using Dorroza.State.Eventing;
using Dorroza.State.Services;
using Dorroza.State.Timing;
using Dorroza.Tests.Persistence;
using Dorroza.Tests.Settings;
using Dorroza.Tests.State;
using Dorroza.Webhooks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using IntegrationApplication = Dorroza.Integrations.Site.Application;

namespace Dorroza.Tests.Messaging;

/// <summary>
/// Messaging as AddMessaging joins it, started by MessagingService, on the order state, the settings
/// from the loopback site and the site's server connection.
/// </summary>
public sealed class OrderMessagingTests : IAsyncDisposable
{
    private const string PartnerUrl = "http://127.0.0.1:9/hooks";

    private readonly TempDirectories _directories = new();
    private readonly SiteSettings _site = new();
    private readonly ConcurrentDictionary<string, JsonNode?> _taken = new();
    private readonly ConcurrentQueue<GuestMessageSend> _sends = new();
    private ServiceProvider _services = null!;

    /// <summary>
    /// The site's texts and webhooks services refuse their first request (401, as before the device
    /// has signed in) and keep the bodies of those they take; the partner at PartnerUrl answers 400.
    /// Other requests go on to the loopback site.
    /// </summary>
    private sealed class MessagingSite(ConcurrentDictionary<string, JsonNode?> taken) : DelegatingHandler(new SocketsHttpHandler())
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var path = request.RequestUri!.AbsolutePath;
            if (path is not ("/texts/" or "/webhooks/" or "/webhooks/local" or "/hooks"))
                return await base.SendAsync(request, cancellationToken);
            if (path is "/texts/" or "/webhooks/" && taken.TryAdd(path + "refused", null))
                return new HttpResponseMessage(HttpStatusCode.Unauthorized);
            taken[path] = JsonNode.Parse(await request.Content!.ReadAsStringAsync(cancellationToken));
            return new HttpResponseMessage(path == "/hooks" ? HttpStatusCode.BadRequest : HttpStatusCode.OK);
        }
    }

    /// <summary>
    /// Starts messaging with one application for ready orders and its integration, then makes an
    /// order ready through the state's commands.
    /// </summary>
    private async Task<OrderAddCommand> ReadyOrderAsync(IntegrationApplication application, string? integrationUrl, string? phone)
    {
        var now = DateTimeOffset.UtcNow;
        _site.Records["System"] = [new JsonObject { ["number"] = 1, ["updated"] = now, ["guestExperience"] = true }];
        _site.Records["GuestMessage"] = [new JsonObject
        {
            ["number"] = 4, ["name"] = "Ready", ["updated"] = now, ["trigger"] = "OrderReady", ["body"] = "{SiteName}: your order is ready"
        }];
        _site.Records["Integration"] = [new JsonObject
        {
            ["number"] = 2, ["name"] = "Pager", ["updated"] = now, ["application"] = application.Id, ["webhookUrl"] = integrationUrl
        }];
        _services = SettingsServices.Create(_directories, _site, new SiteInformation { GuestExperience = true, SiteName = "Main St" }, s =>
        {
            s.AddState().AddOrderTiming().AddMessaging()
                .AddSingleton(Fake.Of<IStateService>(("AddGuestMessageSendAsync", (Func<GuestMessageSend, Task>)(i => { _sends.Enqueue(i); return Task.CompletedTask; }))))
                .AddSingleton(Fake.Of<IOrderingService>())
                .AddSingleton(Fake.Of<IAdvanceOrderChangeNotifier>())
                .AddSingleton(Fake.Of<IApplicationService>(("GetApplications", (Func<IReadOnlyList<IntegrationApplication>>)(() => [application]))));
            s.AddHttpClient(Options.DefaultName).ConfigurePrimaryHttpMessageHandler(() => new MessagingSite(_taken));
            s.AddHttpClient("External").ConfigurePrimaryHttpMessageHandler(() => new MessagingSite(_taken));
        });
        await SettingsServices.StartAsync(_services);
        await _services.GetRequiredService<IMessagingService>().InitializeAsync(CancellationToken.None);

        var processor = _services.GetRequiredService<IEventProcessor>();
        void Apply(ICommand command)
        {
            var evt = _services.GetRequiredService<IEventFactory>().CreateEvent(processor.CurrentVersion);
            evt.Command = command;
            processor.ProcessEvent(evt, ProcessEventOptions.SetSourceInfo);
        }
        Apply(new DayPartSetCommand
        {
            Id = Guid.NewGuid(),
            DayPart = 1,
            Stations =
            [
                new StationInfo { Number = StateHarness.MakeStation, Type = StationType.Make, Capacity = 2 },
                new StationInfo { Number = StateHarness.ExpoStation, Type = StationType.Expo }
            ]
        });
        var order = StateHarness.NewOrder("Ada");
        order.Phone = phone;
        Apply(order);
        Apply(new OrderReadyCommand { Order = order.Id });
        return order;
    }

    private async Task WaitForAsync(params string[] paths)
    {
        for (var i = 0; i < 100 && !paths.All(_taken.ContainsKey); i++)
            await Task.Delay(100);
        Assert.All(paths, i => Assert.Contains(i, _taken.Keys));
    }

    [Fact]
    public async Task AnOrderThatBecomesReady_IsTextedAndPostedToTheSite_AgainAfterARefusal()
    {
        var application = new IntegrationApplication
        {
            Id = Guid.NewGuid(), Name = "Pager", WebhookDeliveryMode = WebhookDeliveryMode.Hosted, WebhookSecret = "secret",
            WebhookTriggers = [WebhookTrigger.OrderReady], WebhookUrl = "https://pager.example/hooks"
        };
        var order = await ReadyOrderAsync(application, null, "5550123");

        await WaitForAsync("/texts/refused", "/webhooks/refused");
        Assert.Empty(_sends);

        // The next pass of each queue, which their backgrounders make after the retry interval.
        var textService = (TextService)_services.GetRequiredService<ITextService>();
        var webhookService = (WebhookService)_services.GetRequiredService<IWebhookService>();
        Assert.Equal(-1, await textService.ProcessAsync(CancellationToken.None));
        Assert.Equal(Timeout.Infinite, await webhookService.ProcessAsync(CancellationToken.None));

        var text = _taken["/texts/"]!;
        Assert.Equal("5550123", (string?)text["phone"]);
        Assert.Equal("Main St: your order is ready", (string?)text["message"]);
        Assert.Equal(order.Id, (Guid?)text["order"]);
        Assert.Equal(order.Id, Assert.Single(_sends).Order);
        var webhook = _taken["/webhooks/"]!;
        Assert.Equal(application.Id, (Guid?)webhook["application"]);
        Assert.Equal(order.Id, (Guid?)webhook["order"]);
        Assert.Equal("OrderReady", (string?)webhook["data"]!["type"]);
        Assert.Equal("Ada", (string?)webhook["data"]!["data"]!["order"]!["name"]);
        Assert.Equal("Ready", (string?)webhook["data"]!["data"]!["order"]!["status"]);
    }

    [Fact]
    public async Task ALocalWebhook_GoesToTheIntegrationsUrl_AndItsFailedAttemptIsRecordedAtTheSite_NotRetried()
    {
        var application = new IntegrationApplication
        {
            Id = Guid.NewGuid(), Name = "Pager", WebhookDeliveryMode = WebhookDeliveryMode.Local, WebhookSecret = "secret",
            WebhookTriggers = [WebhookTrigger.OrderReady]
        };
        var order = await ReadyOrderAsync(application, PartnerUrl, null);

        await WaitForAsync("/hooks", "/webhooks/local");

        Assert.Equal("OrderReady", (string?)_taken["/hooks"]!["type"]);
        var attempt = _taken["/webhooks/local"]!;
        Assert.Equal(PartnerUrl, (string?)attempt["url"]);
        Assert.Equal(order.Id, (Guid?)attempt["order"]);
        Assert.Equal("Error", (string?)Assert.Single(attempt["attempts"]!.AsArray())!["result"]);
        var jobs = ((WebhookService)_services.GetRequiredService<IWebhookService>()).Jobs;
        for (var i = 0; i < 50 && !jobs.IsEmpty; i++)
            await Task.Delay(100);
        Assert.Empty(jobs);
        Assert.False(_taken.ContainsKey("/texts/refused"));
    }

    public async ValueTask DisposeAsync()
    {
        if (_services is not null)
        {
            await _services.GetRequiredService<IMessagingService>().TerminateAsync();
            await SettingsServices.StopAsync(_services);
        }
        _site.Dispose();
        _directories.Dispose();
    }
}
