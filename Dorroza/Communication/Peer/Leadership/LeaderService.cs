/*
 * Tracks which device leads and whether the host is that leader. All decisions run in one
 * background pass, ProcessAsync, which the event handlers and SetLeader wake. Each pass first has
 * the peer evaluator query newly connected peers, then applies any pending remote leader request,
 * then re-checks an existing leader. With no leader, it either postpones for a peer's notification
 * or runs an election. Every leader change goes through SetLeaderCore under the lock, which raises
 * the events, releases WaitForLeaderAsync callers and toggles server notifications; SetLeaderAsync
 * then notifies peers when the host gains or loses leadership. Start must be called to subscribe
 * the handlers and start the loop.
 */
using Dorroza.Devices;
using Dorroza.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Dorroza.Application;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Peer.Peering.Notifications;
using Dorroza.Communication.Server;

namespace Dorroza.Communication.Peer.Leadership;
internal class LeaderService : ILeaderServiceInternal, ILeaderService
{
    private readonly IBackgrounder _backgrounder;
    /// <summary>
    /// Time of the last real leader change, including a clear; ProcessNewLeaderAsync drops requests
    /// stamped at or before it.
    /// </summary>
    private DateTimeOffset? _changeTime;
    private readonly ICommunicationStatus _communicationStatus;
    private readonly ILeaderElector _elector;
    private readonly ILeaderEvaluator _evaluator;
    private readonly int _hostDevice;
    /// <summary>
    /// Null while no leader is set, otherwise whether the leader is the host; SetLeaderCore keeps
    /// it in step with _leaderDevice.
    /// </summary>
    private bool? _isLeader;
    private int? _leaderDevice;
    private readonly IConnectedPeers _connectedPeers;
    /// <summary>
    /// Deadline before which election is held off after a peer reported another leader; cleared on
    /// network loss and when a new-leader request is resolved or dropped.
    /// </summary>
    private DateTimeOffset? _leaderPeerNotificationDelay;
    /// <summary>
    /// Set only while a leader is set and passed to the leader evaluator, so it has a value
    /// whenever _leaderDevice does.
    /// </summary>
    private DateTimeOffset? _leaderSetTime;
    /// <summary>
    /// Created lazily by WaitForLeaderAsync and shared by its callers; completed when a non-null
    /// leader is set and canceled by Stop.
    /// </summary>
    private TaskCompletionSource<bool>? _leaderWaitEvent;
    private readonly ILogger<LeaderService> _logger;
    /// <summary>
    /// Latest pending remote leader request; a newer SetLeader call overwrites an unprocessed one.
    /// </summary>
    private NewLeaderInfo? _newLeader;
    private readonly INotificationService _notificationService;
    private readonly IPeerEvaluator _peerEvaluator;
    private readonly IPeerNotifier _peerNotifier;
    private readonly IPeerServiceInternal _peerService;
    private readonly IServerCommunication _serverCommunication;
    private readonly ITimeProvider _timeProvider;
    private readonly Lock _lockObject = new();

    /// <summary>
    /// Milliseconds, so election is postponed ten seconds after a peer names another leader.
    /// </summary>
    internal const int LeaderPeerNotificationDelay = 10000;

    public bool? IsLeader
    {
        get
        {
            using (_lockObject.EnterScope())
            {
                return _isLeader;
            }
        }
    }

    public DateTimeOffset? LeaderChangeTime
    {
        get
        {
            using (_lockObject.EnterScope())
            {
                return _changeTime;
            }
        }
    }

    public int? LeaderDevice
    {
        get
        {
            using (_lockObject.EnterScope())
            {
                return _leaderDevice;
            }
        }
    }

    /// <summary>
    /// Null exactly when no leader is set, because SetLeaderCore updates both fields together.
    /// </summary>
    public LeaderInfo? LeaderInfo
    {
        get
        {
            using (_lockObject.EnterScope())
            {
                if (_leaderDevice.HasValue && _isLeader.HasValue)
                    return new LeaderInfo(_isLeader.Value, _leaderDevice.Value);
                return null;
            }
        }
    }

    internal NewLeaderInfo? NewLeader => _newLeader;

    /// <summary>
    /// LeaderChanged fires on every leader change, while IsLeaderChanged fires only when the host's
    /// own leader flag changes; both are raised outside the lock.
    /// </summary>
    public event Action<bool?>? IsLeaderChanged;
    public event Action<int?>? LeaderChanged;

    public LeaderService(
        IConnectedPeers connectPeers,
        ILeaderElector elector,
        ILeaderEvaluator evaluator,
        IPeerEvaluator peerEvaluator,
        IPeerServiceInternal peerService,
        IPeerNotifier peerNotifier,
        INotificationService notificationService,
        IServerCommunication serverCommunication,
        ICommunicationStatus communicationStatus,
        IDeviceHostConfigProperties hostDevice,
        ITimeProvider timeProvider,
        IBackgrounderFactory backgrounderFactory,
        ILogger<LeaderService> logger
        )
    {
        // The backgrounder runs ProcessAsync; Wake calls from the handlers request another pass.
        _backgrounder = backgrounderFactory.Create(ProcessAsync, logger);
        _communicationStatus = communicationStatus;
        _elector = elector;
        _evaluator = evaluator;
        _hostDevice = hostDevice.Number;
        _connectedPeers = connectPeers;
        _logger = logger;
        _notificationService = notificationService;
        _peerEvaluator = peerEvaluator;
        _peerNotifier = peerNotifier;
        _peerService = peerService;
        _serverCommunication = serverCommunication;
        _timeProvider = timeProvider;
    }

    /// <summary>
    /// A request naming the host itself is dropped before taking the lock. Any other request is
    /// stamped with the current time, so ProcessNewLeaderAsync can tell whether a leader change has
    /// already superseded it.
    /// </summary>
    public void SetLeader(int leaderDevice, int sourceDevice)
    {
        if (leaderDevice == _hostDevice)
        {
            _logger.LogDebug("Ignoring request from Device {Device} to set self as leader.", sourceDevice);
            return;
        }

        using (_lockObject.EnterScope())
        {
            _newLeader = new(
                leaderDevice: leaderDevice,
                sourceDevice: sourceDevice,
                requestTime: _timeProvider.GetLocalNow()
                );
        }
        _backgrounder.Wake();
    }

    /// <summary>
    /// Subscribes to network, peer-terminating, peer connect/disconnect and authentication events,
    /// then starts the background loop.
    /// </summary>
    public void Start()
    {
        _communicationStatus.NetworkAvailabilityChanged += CommunicationStatus_NetworkAvailabilityChanged;
        _notificationService.Subscribe<PeerTerminatingMessage>(Notification_PeerTerminating);
        _peerService.PeerConnectedInternal += PeerService_PeerConnectedInternal;
        _peerService.PeerDisconnectedInternal += PeerService_PeerDisconnectedInternal;
        _serverCommunication.AuthenticationStatusChanged += ServerCommunication_AuthenticationStatusChanged;
        _backgrounder.Start();
    }

    public void Stop()
    {
        _logger.LogDebug("Stopping leader service.");
        _serverCommunication.AuthenticationStatusChanged -= ServerCommunication_AuthenticationStatusChanged;
        _backgrounder.Stop();
        // Cancels an uncompleted wait so WaitForLeaderAsync callers return; their catch swallows
        // the cancellation.
        if (_leaderWaitEvent != null)
        {
            if (!_leaderWaitEvent.Task.IsCompleted) // Can be in the Completed state if the leader has been initially set
                _leaderWaitEvent.SetCanceled();
            _leaderWaitEvent = null;
        }
    }

    /// <summary>
    /// Returns at once if a leader is known. Otherwise it awaits the shared completion source,
    /// which completes when a leader is set. Cancellation by the token or by Stop is swallowed, so
    /// returning does not prove a leader exists. RunContinuationsAsynchronously keeps the awaiting
    /// code from running inline inside SetLeaderCore's TrySetResult.
    /// </summary>
    public async Task WaitForLeaderAsync(CancellationToken cancellationToken)
    {
        if (!LeaderDevice.HasValue)
        {
            _leaderWaitEvent ??= new(TaskCreationOptions.RunContinuationsAsynchronously); // Will be set when the leadership changes
            try
            {
                await _leaderWaitEvent.Task.WaitAsync(cancellationToken);
            }
            catch (TaskCanceledException) { }
            // Cleared so a later wait starts a fresh completion source.
            _leaderWaitEvent = null;
        }
    }

    /// <summary>
    /// Returns the first wait value a step supplies, otherwise -1. For example, with no leader and
    /// a peer naming another device, peerHasLeader is true, EvaluateWaitForLeaderPeerNotification
    /// returns 10000 and election is skipped for this pass.
    /// </summary>
    internal async Task<int> ProcessAsync(CancellationToken cancellationToken)
    {
        _logger.LogDebug(
            "Processing leadership with leader {Leader}.",
            _leaderDevice
            );
        // Drains the queue of newly connected peers. It is true only when the host has no leader
        // and some peer names a device other than the host.
        bool peerHasLeader = await _peerEvaluator.EvaluateAsync(
            leaderDevice: _leaderDevice,
            cancellationToken
            );

        if(_newLeader != null)
        {
            var wait = await ProcessNewLeaderAsync(cancellationToken);
            if (wait.HasValue)
                return wait.Value;
        }

        // Runs after any new-leader request, so a leader set just now is evaluated in the same
        // pass.
        if (_leaderDevice.HasValue)
        {
            var wait = await EvaluateLeaderAsync(cancellationToken);
            if (wait.HasValue)
                return wait.Value;
        }

        // Checked again because EvaluateLeaderAsync may have just cleared the leader, letting
        // election follow in the same pass.
        if (!_leaderDevice.HasValue)
        {
            var wait = EvaluateWaitForLeaderPeerNotification(peerHasLeader);
            if (wait.HasValue)
                return wait.Value;

            wait = await ElectLeaderAsync(cancellationToken);
            if (wait.HasValue)
                return wait.Value;
        }

        return -1;
    }

    /// <summary>
    /// On loss, forgets the postponement, the connected peers and the evaluation queue, so peers
    /// are evaluated afresh after reconnecting. A pass is requested only if a leader was set, so it
    /// can be re-evaluated.
    /// </summary>
    private void CommunicationStatus_NetworkAvailabilityChanged(bool isAvailable)
    {
        if(isAvailable)
        {
            _backgrounder.Wake();
        }
        else
        {
            using (_lockObject.EnterScope())
            {
                _leaderPeerNotificationDelay = null;
            }
            _connectedPeers.RemoveAll();
            _peerEvaluator.RemoveAll();

            if (LeaderDevice.HasValue) // Need to update the leadership information if we had one before
                _backgrounder.Wake();
        }
    }

    /// <summary>
    /// The elector decides from the host number alone here; its wait value is returned whether or
    /// not the host won.
    /// </summary>
    private async Task<int?> ElectLeaderAsync(CancellationToken cancellationToken)
    {
        (bool isLeader, int? wait) = _elector.ElectLeader(_hostDevice);
        if(isLeader)
        {
            _logger.LogInformation("Electing self as leader.");
            await SetLeaderAsync(
                leaderDevice: _hostDevice,
                sourceDevice: null,
                cancellationToken: cancellationToken
                );
        }
        return wait;
    }

    /// <summary>
    /// Called only while a leader is set, when _leaderSetTime also has a value. A true setLeader
    /// clears the leader by passing null.
    /// </summary>
    private async Task<int?> EvaluateLeaderAsync(CancellationToken cancellationToken)
    {
        (bool setLeader, int? wait) = _evaluator.EvaluateLeader(_leaderDevice!.Value, _leaderSetTime!.Value);
        if (setLeader)
        {
            await SetLeaderAsync(
                leaderDevice: null,
                sourceDevice: null,
                cancellationToken: cancellationToken
                );
        }
        return wait;
    }

    /// <summary>
    /// Example: a peer names a leader at 12:00:00, giving a deadline of 12:00:10 and a wait of
    /// 10000. A pass at 12:00:04 with no new report returns the remaining 6000. A pass at 12:00:10
    /// or later clears the deadline and returns null so election can run. A report during the
    /// window restarts the full delay.
    /// </summary>
    private int? EvaluateWaitForLeaderPeerNotification(bool peerHasLeader)
    {
        int? wait = null;

        if (peerHasLeader)
        {
            wait = LeaderPeerNotificationDelay;
            using (_lockObject.EnterScope())
            {
                _leaderPeerNotificationDelay = _timeProvider.GetLocalNow().AddMilliseconds(LeaderPeerNotificationDelay);
            }
        }
        else
        {
            using (_lockObject.EnterScope())
            {
                if (_leaderPeerNotificationDelay.HasValue)
                {
                    var remainingTime = (_leaderPeerNotificationDelay.Value - _timeProvider.GetLocalNow()).TotalMilliseconds;
                    if (remainingTime <= 0)
                    {
                        _leaderPeerNotificationDelay = null;
                    }
                    else
                    {
                        // Ceiling rounds a fractional remainder up, for example 5999.2 to 6000, so
                        // the next pass does not land just before the deadline.
                        wait = (int)Math.Ceiling(remainingTime);
                    }
                }
            }
        }

        if(wait.HasValue)
        {
            _logger.LogDebug("Allowing more time for existing leader to notify us.");
        }

        return wait;
    }

    private void ServerCommunication_AuthenticationStatusChanged(AuthenticationStatus status)
    {
        // Only a registration reset is handled; the loop stops, but the current leader state is
        // kept.
        if (status == AuthenticationStatus.RegistrationReset)
        {
            _logger.LogInformation("Registration reset received; stopping leader service.");
            _backgrounder.Stop();   // We will restart once we're reregistered; restarting here
                                    // will cause us to think we're elected leader while we wait for
                                    // reregistration.
        }
    }

    private void Notification_PeerTerminating(PeerTerminatingMessage notification)
    {
        // The peer is forgotten whether or not it led; a pass is requested only when it was the
        // leader.
        _connectedPeers.Remove(notification.Device);

        if (notification.Device == LeaderDevice)
        {
            _logger.LogInformation("Leader reported terminating.");
            _backgrounder.Wake();
        }
    }

    private void PeerService_PeerConnectedInternal(int device, DateTimeOffset connectedTime)
    {
        _logger.LogDebug("Leadership processing connected for peer {Device}.", device);

        // The peer's version is taken from the peer service and queued with the device for
        // evaluation on the next pass.
        IPeer peer = _peerService.GetPeer(device);
        _peerEvaluator.OnConnected(device, connectedTime, peer.Version);
        _backgrounder.Wake();
    }

    private void PeerService_PeerDisconnectedInternal(int device, DateTimeOffset disconnectedTime)
    {
        _logger.LogDebug("Leadership processing disconnected for peer {Device}.", device);
        _peerEvaluator.OnDisconnected(device, disconnectedTime);

        // A pending request is dropped together with the postponement, so the next pass falls back
        // to evaluation or election.
        using (_lockObject.EnterScope())
        {
            // If we had reported a new leader but that connection is lost before it finished connecting, forget the new leader
            if (_newLeader?.LeaderDevice == device)
            {
                _logger.LogDebug("New leader reported disconnected.");
                _newLeader = null;
                _leaderPeerNotificationDelay = null;
            }
        }

        // A non-leader disconnect is reported to the elector instead of waking the loop.
        if (device == LeaderDevice)
        {
            _logger.LogInformation("Leader reported disconnected.");
            _backgrounder.Wake();
        }
        else
        {
            _elector.OnFollowerDisconnected();
        }
    }

    /// <summary>
    /// Snapshots the request and the last change time under the lock. If the last change time is
    /// null, the lifted comparison is false and the request is processed. If the requested leader
    /// is not yet in the connected peers, it returns -1 and keeps the request pending.
    /// </summary>
    private async Task<int?> ProcessNewLeaderAsync(CancellationToken cancellationToken)
    {
        NewLeaderInfo? newLeader;
        DateTimeOffset? lastChange;
        using (_lockObject.EnterScope())
        {
            newLeader = _newLeader;
            lastChange = _changeTime;
        }
        if (newLeader == null)
        {
            return null;
        }

        if (newLeader.RequestTime <= lastChange)
        {
            _logger.LogDebug("Ignoring stale new leader request.");
        }
        else
        {
            if (_connectedPeers.Get(newLeader.LeaderDevice) == null)
            {
                _logger.LogDebug("Allowing more time for new leader {Device} to connect.", newLeader.LeaderDevice);
                return -1;
            }

            _logger.LogDebug("Setting new remotely requested leader.");
            await SetLeaderAsync(
                leaderDevice: newLeader.LeaderDevice,
                sourceDevice: newLeader.SourceDevice,
                cancellationToken: cancellationToken
                );
        }

        // Reference comparison, so a newer SetLeader request that arrived during the await above
        // survives and is handled on a later pass.
        using (_lockObject.EnterScope())
        {
            if (_newLeader == newLeader)
            {
                _newLeader = null;
                _leaderPeerNotificationDelay = null;
            }
        }

        return null;
    }

    /// <summary>
    /// Does nothing if the leader is unchanged. When the host becomes leader, all peers are
    /// notified with no exclusions. When the host gave up leadership to another device, peers are
    /// told of the new leader, except that leader and the requesting source. Example: host 3 led,
    /// device 5 asks for 7, so all peers except 7 and 5 are notified. Clearing the leader sends
    /// nothing.
    /// </summary>
    internal async Task SetLeaderAsync(
        int? leaderDevice,
        int? sourceDevice,
        CancellationToken cancellationToken
        )
    {
        if (!SetLeaderCore(leaderDevice, out int? priorLeader))
            return;

        if (!leaderDevice.HasValue)
            _logger.LogInformation("Leader cleared.");
        else
            _logger.LogInformation("Device {Device} is the leader.", leaderDevice.Value);

        if (leaderDevice == _hostDevice) // We're the leader now
        {
            await _peerNotifier.NotifyPeersAsync(_hostDevice, [], cancellationToken);
        }

        if (leaderDevice.HasValue && priorLeader == _hostDevice) // We had been the leader
        {
            HashSet<int> except = [leaderDevice.Value];
            if (sourceDevice.HasValue && sourceDevice != leaderDevice)
            {
                except.Add(sourceDevice.Value);
            }
            await _peerNotifier.NotifyPeersAsync(leaderDevice.Value, except, cancellationToken);
        }
    }

    /// <summary>
    /// Returns false, with priorLeader null, when the device is already the leader. Example with
    /// host 4: setting 4 from none fires LeaderChanged(4) and IsLeaderChanged(true). Setting 9 then
    /// fires LeaderChanged(9) and IsLeaderChanged(false). Setting 2 then fires only
    /// LeaderChanged(2), because the flag stays false.
    /// </summary>
    private bool SetLeaderCore(int? device, out int? priorLeader)
    {
        bool leaderIsDifferent = false;
        bool? leader;
        using (_lockObject.EnterScope())
        {
            if (_leaderDevice == device)
            {
                priorLeader = null;
                return false;
            }

            priorLeader = _leaderDevice;
            _leaderDevice = device;
            _leaderSetTime = device.HasValue
                ? _timeProvider.GetLocalNow()
                : default(DateTimeOffset?);
            leader = device.HasValue
                ? device == _hostDevice
                : default(bool?);
            if(_isLeader != leader)
            {
                _isLeader = leader;
                leaderIsDifferent = true;
            }

            _changeTime = _timeProvider.GetLocalNow();
        }

        // Only a non-null leader releases waiters; a clear leaves them waiting.
        if (device.HasValue)
            _leaderWaitEvent?.TrySetResult(true);

        LeaderChanged?.Invoke(device);
        if (leaderIsDifferent)
            IsLeaderChanged?.Invoke(leader);

        // Server notifications stay enabled only while the host is leader.
        _serverCommunication.NotificationsAreEnabled = device == _hostDevice;

        return true;
    }

    /// <summary>
    /// Immutable snapshot of a remote request: the proposed leader, the requesting device and when
    /// the request was received.
    /// </summary>
    internal class NewLeaderInfo(int leaderDevice, int sourceDevice, DateTimeOffset requestTime)
    {
        internal int LeaderDevice { get; } = leaderDevice;
        internal int SourceDevice { get; } = sourceDevice;
        internal DateTimeOffset RequestTime { get; } = requestTime;
    }
}
