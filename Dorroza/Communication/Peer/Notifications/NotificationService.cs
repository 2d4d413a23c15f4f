/*
 * Sends notifications to connected peers and dispatches received ones to typed subscribers.
 * Broadcast queues requests under a lock and wakes a background worker. The worker snapshots the
 * queue, sends each peer its filtered share in parallel, then removes the sent requests.
 * BroadcastImmediateAsync and SendAsync skip the queue. Start hooks network changes and starts the
 * worker, which returns without sending while the network is down and is woken when it returns
 * with work queued.
 */
using Dorroza.Application;
using Dorroza.Notification.Site;
using Dorroza.Threading;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Server.Notifications;
using Dorroza.Logging;
using Microsoft.Extensions.Logging;
using Dorroza.Threading.Tasks;

namespace Dorroza.Communication.Peer.Notifications;

internal class NotificationService(
        IPeerList peerList,
        ICommunicationStatus communicationStatus,
        IDeviceHostRuntimeProperties hostDevice,
        IBackgrounderFactory backgrounderFactory,
        ITaskStatics taskStatics,
        ILogger<NotificationService> logger)
    : INotificationService,
      INotificationServiceInternal
{
    /// <summary>
    /// Created on first use, so the factory is called only once the worker is needed.
    /// </summary>
    private IBackgrounder _backgrounder => field ??= backgrounderFactory.Create(ProcessAsync, logger);
    private readonly ICommunicationStatus _communicationStatus = communicationStatus;
    private readonly Version _currentVersion = hostDevice.Version;
    private readonly ILogger _logger = logger;
    private readonly IPeerList _peerList = peerList;
    private readonly Lock _lockObject = new();
    private readonly Queue<BroadcastRequest> _sendQueue = [];
    private readonly Dictionary<Type, List<Action<IMessage>>> _subscriptions = [];
    private readonly ITaskStatics _taskStatics = taskStatics;

    public int SendQueueCount => _sendQueue.Count;

    public void Broadcast<T>(T message) where T: IMessage => Broadcast(message, SendOptions.None);

    public void Broadcast<T>(T message, SendOptions options) where T : IMessage => Broadcast(message, options, [ ]);

    public void Broadcast<T>(T message, SendOptions options, HashSet<int> excludeDevices) where T: IMessage
    {
        // With no connected peers, the message is dropped instead of queued.
        if (_peerList.Connected.Count > 0)
        {
            var notificationInfo = NotificationConverter.GetNotificationInfo(message);
            using (_lockObject.EnterScope())
            {
                _sendQueue.Enqueue(new BroadcastRequest(notificationInfo, options, excludeDevices));
            }
            _backgrounder.Wake();
        }
    }

    public async Task BroadcastImmediateAsync<T>(T message, SendOptions options = SendOptions.None) where T : IMessage
    {
        var notificationInfo = NotificationConverter.GetNotificationInfo(message);
        var request = new BroadcastRequest(notificationInfo, options, [ ]);
        // Sends outside the queue, with wait set to false and no excluded devices.
        await BroadcastAsync([ request ], false, CancellationToken.None);
    }

    public void Receive(List<IMessage> messages)
    {
        foreach (var notification in messages)
        {
            var notificationType = notification.GetType();
            _logger.LogDebug("Notification received of type {Type}.", notificationType.Name);
            // Handlers are looked up by the message's exact runtime type, so a subscription to a
            // base type or interface does not receive derived messages.
            if (_subscriptions.TryGetValue(notificationType, out List<Action<IMessage>>? handlers))
            {
                handlers.ForEach(i => i(notification));
            }
        }
    }

    public async Task SendAsync<T>(int device, T message, CancellationToken cancellationToken) where T : IMessage => await SendAsync(device, message, SendOptions.None, cancellationToken);

    public async Task SendAsync<T>(int device, T message, SendOptions options, CancellationToken cancellationToken) where T : IMessage
    {
        var peer = _peerList.Get(device);
        // With EnforceVersion, a peer older than this host is skipped; without it, the message is
        // sent whatever the version.
        if (options.HasFlag(SendOptions.EnforceVersion) && peer.Version < _currentVersion)
        {
            _logger.LogDebug("Peer {Device} is running an older version ({Version}) than the current version ({CurrentVersion}). Message will not be sent.", device, peer.Version, _currentVersion);
            return;
        }

        var notificationInfo = NotificationConverter.GetNotificationInfo(message);
        await peer.BroadcastNotificationsAsync([notificationInfo], false, cancellationToken);
    }

    public void Start()
    {
        _communicationStatus.NetworkAvailabilityChanged += CommunicationStatus_NetworkAvailabilityChanged;
        _backgrounder.Start();
    }

    public void Stop() => _backgrounder.Stop();

    public void Subscribe<T>(Action<T> handler) where T : IMessage
    {
        if (!_subscriptions.TryGetValue(typeof(T), out List<Action<IMessage>>? handlers))
        {
            handlers = [];
            _subscriptions.Add(typeof(T), handlers);
        }
        // Each typed handler is wrapped in a cast so all handlers for a type share one list, and
        // Receive routes only messages of that type to it.
        handlers.Add(i => handler((T)i));
    }

    /// <summary>
    /// Each peer's send runs on its own task and logs its own errors, so one failing peer does not
    /// fault the Task.WhenAll in BroadcastAsync.
    /// </summary>
    private Task Broadcast(IPeerInternal peer, List<NotificationInfo> notifications, bool wait, CancellationToken cancellationToken) =>
        _taskStatics.Run(async () =>
        {
            try
            {
                await peer.BroadcastNotificationsAsync(notifications, wait, cancellationToken);
            }
            catch(Exception ex)
            {
                _logger.LogAndReportError(
                    ex,
                    "Unexpected exception broadcasting notifications to peer {Device}.",
                    peer.Device);
            }
        }, cancellationToken);

    private async Task BroadcastAsync(List<BroadcastRequest> requests, bool wait, CancellationToken cancellationToken)
    {
        var peers = _peerList.Connected;
        if (peers.Count > 0)
        {
            _logger.LogDebug("Broadcasting {NotificationCount} notifications to {PeerCount} peers.", requests.Count, peers.Count);
            var tasks = new List<Task>();
            foreach (var peer in peers)
            {
                // For each peer, EnforceVersion requests are dropped if the peer is older than
                // this host, and requests naming the peer in ExcludeDevices are dropped. Peers
                // left with nothing get no task. Example: an older peer with two requests, one
                // enforcing version, receives only the other.
                var notifications =
                    requests
                        .Where(i =>
                            (!i.Options.HasFlag(SendOptions.EnforceVersion) || peer.Version >= _currentVersion) &&
                            !i.ExcludeDevices.Contains(peer.Device))
                        .Select(i => i.Notification)
                        .ToList();
                if (notifications.Count > 0)
                {
                    var task = Broadcast(peer, notifications, wait, cancellationToken);
                    tasks.Add(task);
                }
            }
            await Task.WhenAll(tasks);
        }
    }

    private void CommunicationStatus_NetworkAvailabilityChanged(bool isAvailable)
    {
        if (isAvailable)
        {
            using var scope = _lockObject.EnterScope();
            if (_sendQueue.Count > 0)
            {
                // ProcessAsync leaves the queue untouched while the network is down, so queued
                // work needs this wake once the network returns.
                _backgrounder.Wake();
            }
        }
    }

    internal async Task<int> ProcessAsync(CancellationToken cancellationToken)
    {
        if (!_communicationStatus.IsNetworkAvailable)
        {
            return -1;
        }

        _logger.LogDebug("Processing notifications");

        List<BroadcastRequest> requests;
        using (var scope = _lockObject.EnterScope())
        {
            if (_sendQueue.Count == 0)
            {
                return -1;
            }

            // Copied under the lock so the send happens without holding it and new Broadcast calls
            // are not blocked.
            requests = new(_sendQueue.Count);
            foreach (var request in _sendQueue)
            {
                requests.Add(request);
            }
        }

#pragma warning disable VSTHRD103 // Call async methods when in an async method
        await BroadcastAsync(requests, true, cancellationToken);
#pragma warning restore VSTHRD103 // Call async methods when in an async method

        using (var scope = _lockObject.EnterScope())
        {
            // Remove processed messages from the queue. There may be new requests.
            if (requests.Count >= _sendQueue.Count)
            {
                _sendQueue.Clear();
                return -1;
            }
            else
            {
                for (int i = 0; i < requests.Count; i++)
                {
                    _sendQueue.Dequeue();
                }
                return 0;
            }
        }
    }

    private class BroadcastRequest(NotificationInfo notification, SendOptions options, HashSet<int> excludeDevices)
    {
        internal HashSet<int> ExcludeDevices { get; } = excludeDevices;
        internal NotificationInfo Notification { get; } = notification;
        internal SendOptions Options { get; } = options;
    }
}
