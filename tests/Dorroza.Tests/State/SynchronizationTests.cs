using Dorroza.Application;
using Dorroza.Communication;
using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Server;
using Dorroza.Persistence;
using Dorroza.Persistence.System;
using Dorroza.State;
using Dorroza.State.Eventing;
using Dorroza.State.Persistence;
using Dorroza.State.Services;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Services.Notifications;
using Dorroza.State.Services.Synchronization;
using Dorroza.State.Services.Synchronization.Listening;
using Dorroza.State.Services.Synchronization.Notifications;
using Dorroza.Tests.Persistence;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.State;

/// <summary>
/// A follower, joined by AddStateServices, applies the events that its leader sends it as peer
/// notifications.
/// </summary>
public class SynchronizationTests
{
    private const int Leader = 2;

    [Fact]
    public async Task EventsFromTheLeaderAreApplied()
    {
        using var directories = new TempDirectories();
        var host = new HostDevice();
        var network = new PeerNetwork(Leader);
        await using var services = new ServiceCollection()
            .AddLogging()
            .AddSharedServices()
            .AddDatabase()
            .AddSystemPersistence()
            .AddPeerCommunication()
            .AddServerCommunication()
            .AddServerConnection("http://127.0.0.1:9/", autoConnect: false)
            .AddStateServices()
            .AddSingleton<IApplicationDirectories>(directories)
            .AddSingleton<IDeviceHostConfigProperties>(host)
            .AddSingleton<IDeviceHostRuntimeProperties>(host)
            .AddSingleton<ILeaderService>(network)
            .AddSingleton<IPeerService>(network)
            .AddSingleton<ICommunicationStatus>(network)
            .BuildServiceProvider();

        // What StateInitializer and SynchronizationService do at start, short of the pull from
        // the leader: the store is opened, notifications are dispatched and received events are
        // listened to; the leader has said that it is synchronized ("events.status").
        EventJsonConverter.EventConverter = services.GetRequiredService<IEventConverter>();
        await services.GetRequiredService<IStateRepository>().InitializeAsync(CancellationToken.None);
        services.GetRequiredService<INotificationDispatcher>().Initialize();
        services.GetRequiredService<IPeerSynchronizationStatusService>().SetPeerStatus(Leader, true);
        var listener = services.GetRequiredService<IEventListenerService>();
        listener.Start();

        // The leader's own events: its day part with the stations, then a new order.
        var order = StateHarness.NewOrder("Ada");
        using var leader = new StateHarness(device: Leader);
        leader.Apply(order);

        // Each goes over the wire as the "notify" route carries it.
        var notifications = services.GetRequiredService<INotificationServiceInternal>();
        foreach (var evt in leader.Applied)
        {
            var info = NotificationConverter.GetNotificationInfo(new StateEventGeneratedMessage(evt));
            notifications.Receive([NotificationConverter.GetNotification(info)]);
        }

        var state = services.GetRequiredService<IState>();
        for (var i = 0; i < 100 && state.GetOrders().All(o => o.Id != order.Id); i++)
            await Task.Delay(100);
        listener.Stop();

        var applied = state.GetOrder(order.Id);
        Assert.Equal("Ada", applied.Name);
        Assert.Single(state.GetMakeQueue(StateHarness.MakeStation).GetItems());
        var events = await services.GetRequiredService<IStateRepository>().GetEventsAsync(CancellationToken.None);
        Assert.Equal([1, 2], events.Where(e => e.Device == Leader).Select(e => e.Sequence));
    }

    [Fact]
    public void AnIgnoreMarkOnAnEventBothSidesHold_IsExchanged_WhenTheirEventsStartAfterOne()
    {
        // Both sides hold events 5 to 7 of the leader, the earlier ones purged; only the other
        // side has event 6 marked ignored.
        var local = new EventSummary([new DeviceEventSummary(Leader, 5, 3)], []);
        var remote = new EventSummary([new DeviceEventSummary(Leader, 5, 3)], [new EventIdentifier(Leader, 6)]);

        var comparer = new EventComparer(local, remote);
        comparer.Compare();

        var needed = Assert.Single(comparer.LocalIgnoreNeeds);
        Assert.Equal((Leader, 6), (needed.Device, needed.Sequence));
    }
}
