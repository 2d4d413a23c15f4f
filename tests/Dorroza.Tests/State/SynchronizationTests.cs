using System.Net;
using Dorroza.Application;
using Dorroza.Communication;
using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Discovery;
using Dorroza.Communication.Peer.Hosting;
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

    private sealed class Host : IDeviceHostConfigProperties, IDeviceHostRuntimeProperties
    {
        public int Number => 1;
        public Guid Site { get; } = Guid.NewGuid();
        public Version Version { get; } = new(1, 0);
        public DateTimeOffset LaunchedTime { get; } = DateTimeOffset.Now;
    }

    /// <summary>
    /// The peer network as the follower sees it: device 2 leads and stays connected.
    /// </summary>
    private sealed class Network : ILeaderService, IPeerService, ICommunicationStatus
    {
        public bool? IsLeader => false;
        public int? LeaderDevice => Leader;
        public LeaderInfo? LeaderInfo => null;
        public event Action<bool?>? IsLeaderChanged { add { } remove { } }
        public event Action<int?>? LeaderChanged { add { } remove { } }
        public Task WaitForLeaderAsync(CancellationToken cancellationToken) => Task.CompletedTask;

        public bool AllPeersConnected => true;
        public IPAddress? HostingIPAddress => IPAddress.Loopback;
        public int HostingPort => 0;
        public event Action<DiscoveryStatus>? DiscoveryStatusChanged { add { } remove { } }
        public event Action<HostingStatus>? HostingStatusChanged { add { } remove { } }
        public event Action<int>? PeerConnected { add { } remove { } }
        public event Action<int>? PeerDisconnected { add { } remove { } }
        public IPeer? GetPeer(int device) => null;
        public bool IsPeerConnected(int device) => device == Leader;

        public Task<SendMessageResult<TReply>> SendMessageAsync<TRequest, TReply>(int device, string type,
            TRequest payload = default!, bool throwExceptions = false, CancellationToken cancellationToken = default)
            => throw new InvalidOperationException($"No request to the leader expected, got {type}.");

        public bool IsNetworkAvailable => true;
        public IReadOnlyList<IPAddress> LocalIPAddresses => [IPAddress.Loopback];
        public event Action<bool>? NetworkAvailabilityChanged { add { } remove { } }
    }

    [Fact]
    public async Task EventsFromTheLeaderAreApplied()
    {
        using var directories = new TempDirectories();
        var host = new Host();
        var network = new Network();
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
}
