/*
 * Drives state synchronization for this device based on whether it is the current leader. The
 * leader reconciles with the server, and every other device pulls state from the leader. The
 * leadership and notification callbacks only set pending flags and timestamps under a shared lock
 * and cancel any run in progress; their return value tells the caller whether a sync was queued.
 * ProcessAsync does the actual work in one pass and reports a status plus a wait in milliseconds,
 * or -1. While leading, events added and ignored here are queued and pushed to the server on a
 * five-minute schedule once a full server sync has succeeded.
 */
using Dorroza.Application;
using Dorroza.Communication;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.State.Eventing;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Services.Synchronization.Notifications;
using Dorroza.State.Services.Synchronization.Tasks;
using Dorroza.State.Services.Synchronization.Tasks.Server;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Synchronization;

internal class SynchronizationProcessor(
    ISynchronizationTaskFactory taskFactory,
    IEventService eventsLocal,
    IPeerSynchronizationStatusService peerStatus,
    IServerSynchronizationStatusService serverStatus,
    IEventProcessor eventProcessor,
    IStateResetter stateResetter,
    INotificationService notificationService,
    ILeaderService leaderService,
    ICommunicationStatus communicationStatus,
    IDeviceHostConfigProperties hostDevice,
    ITimeProvider timeProvider,
    ILogger<SynchronizationService> logger) : ISynchronizationProcessor
{
    /// <summary>
    /// Delay in milliseconds returned after a failed server or leader attempt, before the next try.
    /// </summary>
    internal const int ReattemptFrequencyMilliseconds = 5 * 1000;
    /// <summary>
    /// Interval between scheduled pushes of queued events and ignores to the server, and the wait
    /// reported after any successful server pass.
    /// </summary>
    internal const int ServerEventPushFrequencyMilliseconds = 300 * 1000;

    /// <summary>
    /// Source for the run currently inside ProcessSynchronizationAsync, set and cleared under the
    /// lock so Abort cancels only that run.
    /// </summary>
    private CancellationTokenSource? _canceler;
    private readonly ICommunicationStatus _communicationStatus = communicationStatus;
    private readonly IEventService _eventsLocal = eventsLocal;
    private readonly int _hostDevice = hostDevice.Number;
    /// <summary>
    /// Set when leadership is gained, when the local offset changes or when the server rejects a
    /// push; the next server pass then does a full sync instead of a push.
    /// </summary>
    private bool _isFullServerSyncPending;
    /// <summary>
    /// Null while no leader is known, true when this device leads, false when another device leads.
    /// </summary>
    private bool? _isLeader;
    private DateTimeOffset? _lastEventSynchronization;
    private int? _leaderDevice;
    /// <summary>
    /// Time of the latest follower sync request, compared with the value captured when a run starts
    /// so that a request arriving mid-run is not lost.
    /// </summary>
    private DateTimeOffset? _leaderSyncRequested;
    private readonly ILeaderService _leaderService = leaderService;
    private LeaderSyncType? _leaderSyncType;
    private readonly Lock _lockObject = new();
    private readonly ILogger _logger = logger;
    private readonly INotificationService _notificationService = notificationService;
    private readonly IPeerSynchronizationStatusService _peerStatus = peerStatus;
    /// <summary>
    /// Events collected while leading that await a push to the server; new entries are appended, so
    /// a successful push can remove the pushed prefix.
    /// </summary>
    private readonly List<IEvent> _serverEventQueue = [];
    private readonly List<EventIdentifier> _serverIgnoreQueue = [];
    /// <summary>
    /// Next time a server push is due; null while a full sync is pending or after leadership is
    /// lost, and a null value never compares as earlier than now.
    /// </summary>
    private DateTimeOffset? _serverPushDueTime;
    private readonly IServerSynchronizationStatusService _serverStatus = serverStatus;
    private readonly IStateResetter _stateResetter = stateResetter;
    private readonly ISynchronizationTaskFactory _taskFactory = taskFactory;
    private readonly ITimeProvider _timeProvider = timeProvider;
    /// <summary>
    /// Minimum event version, handed to the full server sync task.
    /// </summary>
    private readonly int _version = eventProcessor.MinimumVersion;

    public DateTimeOffset? LastSynchronized => _lastEventSynchronization;
    internal bool IsFullServerSyncPending => _isFullServerSyncPending;
    public bool? IsLeader => _isLeader;
    internal DateTimeOffset? LeaderSyncRequested => _leaderSyncRequested;
    internal LeaderSyncType? LeaderSyncType => _leaderSyncType;
    internal IReadOnlyList<IEvent> ServerEventQueue => _serverEventQueue;
    internal IReadOnlyList<EventIdentifier> ServerIgnoreQueue => _serverIgnoreQueue;
    internal DateTimeOffset? ServerPushDueTime => _serverPushDueTime;

    /// <summary>
    /// Applies the leader known at start-up, which may already queue a full server or leader sync,
    /// then restores the last sync time from local storage.
    /// </summary>
    public async Task InitializeAsync(CancellationToken cancellationToken)
    {
        using (_lockObject.EnterScope())
        {
            SetLeader(_leaderService.LeaderDevice);
        }

        _lastEventSynchronization = await _eventsLocal.GetLastSynchronizedAsync(cancellationToken);
    }

    public bool OnOffsetChanged(bool fromSync)
    {
        using (_lockObject.EnterScope())
        {
            // Only an offset change made locally on the leader forces a full server sync; offset
            // changes caused by a sync itself are ignored.
            if (_isLeader.GetValueOrDefault() && !fromSync)
            {
                TriggerServerSync();
                return true;
            }

            return false;
        }
    }

    public bool OnLeaderChanged(int? leaderDevice)
    {
        using (_lockObject.EnterScope())
        {
            // SetLeader returns true whenever it queued a server or leader sync, including a
            // repeated full leader sync when another device leads.
            if (SetLeader(leaderDevice))
            {
                return true;
            }

            return false;
        }
    }

    public bool OnLeaderOffsetChanged(DateTimeOffset newOffset)
    {
        using (_lockObject.EnterScope())
        {
            if (_isLeader.GetValueOrDefault())
            {
                _logger.LogWarning("Ignoring received leader offset changed notification, since we're the leader.");
                return false;
            }

            _logger.LogDebug("Processing leader offset changed notification.");
            // A leader offset change invalidates the follower's state, so a full sync is requested
            // rather than an events-only one.
            TriggerLeaderSync(Synchronization.LeaderSyncType.Full);
            return true;
        }
    }

    public bool OnLeaderStateSynchronized(
        LeaderStateChangeType changeType,
        int leaderDevice,
        int? followerDevice)
    {
        using (_lockObject.EnterScope())
        {
            if (_isLeader.GetValueOrDefault())
            {
                _logger.LogWarning("Ignoring leader state synchronized notification from peer {Device}, since we're the leader.", leaderDevice);
            }
            else if (followerDevice != _hostDevice)
            {
                // A follower device equal to this host means this device's own sync caused the
                // leader's change, so it is skipped; other devices sync fully for an offset change
                // and events-only for anything else.
                _logger.LogDebug("Processing leader state synchronized notification.");
                var syncType = changeType == LeaderStateChangeType.Offset
                    ? Synchronization.LeaderSyncType.Full
                    : Synchronization.LeaderSyncType.EventsOnly;
                TriggerLeaderSync(syncType);
                return true;
            }
        }

        return false;
    }

    public bool OnServerConnectionStatusChanged(bool connected)
    {
        // Any connection change marks the server state as not synchronized; the flag returned is
        // true only when the connection is up and this device leads.
        _serverStatus.IsSynchronized = false;

        using (_lockObject.EnterScope())
        {
            return connected && _isLeader.GetValueOrDefault();
        }
    }

    public async Task<(SynchronizationStatus Status, int WaitTime)> ProcessAsync(
        CancellationToken cancellationToken,
        Action<int, int, bool>? onPullProgress = null,
        bool flushPendingOnly = false)
    {
        int? waitTime = null;
        _logger.LogDebug(
            flushPendingOnly ? "Processing state synchronization in flush-pending mode." : "Processing state synchronization.");

        SynchronizationStatus status;

        // Without a network no attempt is made, and GeneralError is returned with a wait of -1.
        if (_communicationStatus.IsNetworkAvailable)
        {
            if (!_leaderDevice.HasValue)
            {
                // A flush is a single pass, so it does not block waiting for a leader to appear.
                if (flushPendingOnly)
                {
                    _logger.LogInformation("Skipping flush-pending state synchronization; no leader has been assigned.");
                    return (SynchronizationStatus.Success, -1);
                }

                _logger.LogDebug("State synchronization waiting for leader.");
                await _leaderService.WaitForLeaderAsync(cancellationToken);
                _logger.LogTrace("State synchronization leader assigned.");
            }

            // Cancellation during the leader wait is reported as Success, not as an error.
            if (!cancellationToken.IsCancellationRequested)
            {
                (status, waitTime) = await ProcessSynchronizationAsync(cancellationToken, onPullProgress, flushPendingOnly);
            }
            else
            {
                status = SynchronizationStatus.Success;
            }
        }
        else
        {
            _logger.LogDebug("Skipping state synchronization due to no network.");
            status = SynchronizationStatus.GeneralError;
        }

        return (status, waitTime ?? -1);
    }

    /// <summary>
    /// Cancels only the internal source of the current run and leaves the caller's token untouched;
    /// ProcessSynchronizationAsync turns that cancellation into a Success result. Both callers hold
    /// the lock.
    /// </summary>
    private void Abort()
    {
        if (_canceler != null)
        {
            _logger.LogDebug("Aborting active state synchronization.");
            _canceler.Cancel();
        }
    }

    /// <summary>
    /// Subscribed only while leading. Events without a source device are neither broadcast nor
    /// queued. Others are queued for the server, and when they arrived through a follower's sync,
    /// the followers are told, with the source passed as follower so that device skips the notice.
    /// </summary>
    private void EventService_EventsAdded(EventsAddedDetails e)
    {
        if (e.FromDevice.HasValue)
        {
            if (e.FromSync)
            {
                NotifyStateChanged(LeaderStateChangeType.EventsAdded, e.FromDevice.Value);
            }

            using (_lockObject.EnterScope())
            {
                _serverEventQueue.AddRange(e.Events);
            }
        }
    }

    /// <summary>
    /// Ignores that arrive through a sync must name a source device to be broadcast and queued;
    /// ignores made outside a sync are queued whatever their device.
    /// </summary>
    private void EventService_EventsIgnored(EventsIgnoredDetails e)
    {
        if (e.FromSync && e.FromDevice == null)
        {
            return;
        }

        if (e.FromSync)
        {
            NotifyStateChanged(LeaderStateChangeType.EventsIgnored, e.FromDevice!.Value);
        }

        using (_lockObject.EnterScope())
        {
            foreach (var ignore in e.Ignored)
            {
                _serverIgnoreQueue.Add(ignore);
            }
        }
    }

    private void NotifyStateChanged(LeaderStateChangeType type, int? followerDevice)
    {
        var message = new LeaderStateSynchronizedMessage(_hostDevice, type, followerDevice);
        _notificationService.Broadcast(message);
    }

    /// <summary>
    /// Records and persists the completion time. A null leaderDevice means the server was the sync
    /// partner; otherwise that leader's peer status is marked synchronized.
    /// </summary>
    private async Task OnSynchronizationCompleteAsync(
        int? leaderDevice,
        CancellationToken cancellationToken)
    {
        _lastEventSynchronization = _timeProvider.GetLocalNow();
        await _eventsLocal.SetLastSynchronizedAsync(_lastEventSynchronization.Value, cancellationToken);

        if (leaderDevice == null)
        {
            _serverStatus.IsSynchronized = true;
        }
        else
        {
            _peerStatus.SetPeerStatus(leaderDevice.Value, true);
        }

        var host = leaderDevice == null
            ? "Server"
            : "Leader";

        _logger.LogDebug("{Host} state synchronization complete.", host);
    }

    /// <summary>
    /// After a full sync, drops queued items the server already holds and schedules the first push
    /// five minutes later.
    /// </summary>
    private void ProcessFullServerResult(EventSummary summary)
    {
        using (_lockObject.EnterScope())
        {
            _isFullServerSyncPending = false;
            _serverPushDueTime = _timeProvider.GetLocalNow().AddMilliseconds(ServerEventPushFrequencyMilliseconds);

            // Iterates backwards so RemoveAt does not shift entries that are still to be visited.
            for (var i = _serverIgnoreQueue.Count - 1; i >= 0; i--)
            {
                var ignored = _serverIgnoreQueue[i];

                if (summary.Ignored.Any(i => i.Device == ignored.Device && i.Sequence == ignored.Sequence))
                {
                    _serverIgnoreQueue.RemoveAt(i);
                }
            }

            for (var i = _serverEventQueue.Count - 1; i >= 0; i--)
            {
                var evt = _serverEventQueue[i];
                var s = summary.Devices.SingleOrDefault(i => i.Device == evt.Device);

                // Any queued event below the end of the server's range for its device counts as
                // present. For example, StartingSequence 10 with Count 5 removes queued sequences
                // up to 14 and keeps 15. SingleOrDefault throws if the summary lists a device
                // twice.
                if (s != null && evt.Sequence < s.StartingSequence + s.Count)
                {
                    _serverEventQueue.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Failure returns the retry delay; success returns a null wait, which ProcessServerAsync
    /// replaces with the push interval.
    /// </summary>
    private async Task<(SynchronizationStatus Status, int? WaitTime)> ProcessFullServerSyncAsync(
        CancellationToken cancellationToken,
        Action<int, int, bool>? onPullProgress = null)
    {
        _logger.LogDebug("Synchronization Processor - Processing full server sync.");

        var task = _taskFactory.CreateSynchronizeServerState(_version);

        var (status, summary) = await task.ExecuteAsync(cancellationToken, onPullProgress);

        if (status == SynchronizationStatus.Success)
        {
            ProcessFullServerResult(summary);
        }
        else
        {
            return (status, ReattemptFrequencyMilliseconds);
        }

        // At most one notice is sent, choosing the strongest change. Followers answer an offset
        // change with a full sync and the other two types with an events-only sync, and the null
        // follower means no device skips it.
        if (task.LocalOffsetChanged)
        {
            NotifyStateChanged(LeaderStateChangeType.Offset, null);
        }
        else if (task.EventsPulled)
        {
            NotifyStateChanged(LeaderStateChangeType.EventsAdded, null);
        }
        else if (task.EventsIgnored)
        {
            NotifyStateChanged(LeaderStateChangeType.EventsIgnored, null);
        }

        return (status, null);
    }

    /// <summary>
    /// Reads the pending request under the lock but runs the sync outside it, so new requests can
    /// arrive meanwhile.
    /// </summary>
    private async Task<(SynchronizationStatus Status, int WaitTime)> ProcessLeaderAsync(
        int leaderDevice,
        CancellationToken cancellationToken,
        Action<int, int, bool>? onPullProgress = null)
    {
        _logger.LogTrace("In ProcessLeaderAsync");

        DateTimeOffset requested;
        LeaderSyncType syncType;

        using (_lockObject.EnterScope())
        {
            if (!_leaderSyncRequested.HasValue)
            {
                _logger.LogDebug("Synchronization Processor - No leader sync due.");
                return (SynchronizationStatus.Success, -1);
            }

            requested = _leaderSyncRequested.Value;
            syncType = _leaderSyncType!.Value;
        }

        _logger.LogDebug("Synchronization Processor - Synchronizing with leader.");

        var retry = false;
        SynchronizationStatus status;

        // On StateError, local state is reset and the sync is retried once as full. A second
        // StateError or any other status ends the loop, so at most two attempts run.
        do
        {
            status = await _taskFactory.CreateSynchronizeLeaderState(leaderDevice, syncType).ExecuteAsync(cancellationToken, onPullProgress);

            if (status == SynchronizationStatus.StateError && retry == false)
            {
                _logger.LogWarning("Dropping local state and retrieving full state from leader.");
                await _stateResetter.ResetStateAsync(cancellationToken);
                syncType = Synchronization.LeaderSyncType.Full;
                retry = true;
            }
            else
            {
                retry = false;
            }
        }
        while (retry);

        var wait = await ProcessLeaderResultAsync(status == SynchronizationStatus.Success, requested, leaderDevice, cancellationToken);

        return (status, wait);
    }

    /// <summary>
    /// The wait is -1 on success and the retry delay on failure, but 0 if a newer request arrived
    /// during the run. For example, with a request at T and another at T+2s during the run, success
    /// keeps the T+2s request and returns 0 for an immediate rerun.
    /// </summary>
    private async Task<int> ProcessLeaderResultAsync(bool success, DateTimeOffset requested, int leaderDevice, CancellationToken cancellationToken)
    {
        var wait = -1;

        using (_lockObject.EnterScope())
        {
            if (success)
            {
                // Clears the request only if no newer trigger replaced it.
                if (_leaderSyncRequested == requested)
                {
                    _leaderSyncRequested = null;
                    _leaderSyncType = null;
                }
            }
            else
            {
                wait = ReattemptFrequencyMilliseconds;
            }

            // A null pending request compares as not greater, so the earlier wait stands.
            if (_leaderSyncRequested > requested)
            {
                wait = 0;
            }
        }

        if (success)
        {
            await OnSynchronizationCompleteAsync(leaderDevice, cancellationToken);
        }

        return wait;
    }

    /// <summary>
    /// Picks one action per pass: flush, full sync, due push, or nothing. Any successful pass,
    /// including one that did nothing, records completion and returns the push interval as the
    /// wait.
    /// </summary>
    private async Task<(SynchronizationStatus Status, int WaitTime)> ProcessServerAsync(
        CancellationToken cancellationToken,
        Action<int, int, bool>? onPullProgress = null,
        bool flushPendingOnly = false)
    {
        _logger.LogTrace("In ProcessServerAsync.");

        int? waitTime = null;
        var status = SynchronizationStatus.Success;

        if (flushPendingOnly)
        {
            _logger.LogInformation("Flushing pending events and ignores to server as part of shutdown.");
            waitTime = await ProcessServerPushAsync(cancellationToken);
            if (waitTime.HasValue)
            {
                status = SynchronizationStatus.GeneralError;
            }
        }
        else if (_isFullServerSyncPending)
        {
            (status, var syncWaitTime) = await ProcessFullServerSyncAsync(cancellationToken, onPullProgress);
            waitTime = syncWaitTime;
        }
        else if (_serverPushDueTime < _timeProvider.GetLocalNow())
        {
            waitTime = await ProcessServerPushAsync(cancellationToken);
            if (waitTime.HasValue)
            {
                status = SynchronizationStatus.GeneralError;
            }
        }
        else
        {
            _logger.LogDebug("No server sync needed.");
        }

        if (status == SynchronizationStatus.Success)
        {
            await OnSynchronizationCompleteAsync(null, cancellationToken);
            waitTime = ServerEventPushFrequencyMilliseconds;
        }

        // waitTime always has a value here: failures carry one from the push or the full sync, and
        // successes get the interval.
        return (status, waitTime!.Value);
    }

    /// <summary>
    /// Pushes a snapshot so that events added during the network call survive. On success, only the
    /// snapshot's count is removed from the front, or the whole queue if it is no longer than the
    /// snapshot.
    /// </summary>
    private async Task<PushResult> ProcessServerEventPushAsync(CancellationToken cancellationToken)
    {
        if (_serverEventQueue.Count == 0)
        {
            _logger.LogDebug("No events to push to server.");
            return PushResult.Success;
        }

        List<IEvent> events;

        using (_lockObject.EnterScope())
        {
            events = [.. _serverEventQueue];
        }

        _logger.LogDebug("Processing server push of {Count} events.", events.Count);

        var result = await _taskFactory
            .CreatePushEventsToServer(events)
            .ExecuteAsync(cancellationToken);

        if (result == PushResult.Success)
        {
            using (_lockObject.EnterScope())
            {
                if (_serverEventQueue.Count <= events.Count)
                {
                    _serverEventQueue.Clear();
                }
                else
                {
                    _serverEventQueue.RemoveRange(0, events.Count);
                }
            }

            return PushResult.Success;
        }

        return result;
    }

    /// <summary>
    /// Works like the event push: it sends a snapshot and then removes that many entries from the
    /// front, or clears the queue if it has not grown.
    /// </summary>
    private async Task<bool> ProcessServerIgnorePushAsync(CancellationToken cancellationToken)
    {
        if (_serverIgnoreQueue.Count == 0)
        {
            _logger.LogDebug("No ignores to push to server.");
            return true;
        }

        List<EventIdentifier> ignores;

        using (_lockObject.EnterScope())
        {
            ignores = [.. _serverIgnoreQueue];
        }

        var result = await _taskFactory
            .CreatePushIgnoresToServer(ignores)
            .ExecuteAsync(cancellationToken);

        if (!result)
        {
            return false;
        }

        using (_lockObject.EnterScope())
        {
            if (_serverIgnoreQueue.Count <= ignores.Count)
            {
                _serverIgnoreQueue.Clear();
            }
            else
            {
                _serverIgnoreQueue.RemoveRange(0, ignores.Count);
            }
        }

        return true;
    }

    /// <summary>
    /// Events go first, and ignores are sent only after the events succeed. Returns null once both
    /// are sent and the next push is scheduled, 0 when the server demands a full sync so that it
    /// runs straight away, and the retry delay for any other outcome.
    /// </summary>
    private async Task<int?> ProcessServerPushAsync(CancellationToken cancellationToken)
    {
        var result = await ProcessServerEventPushAsync(cancellationToken);

        switch (result)
        {
            case PushResult.Success:
                var ignoresSent = await ProcessServerIgnorePushAsync(cancellationToken);

                if (ignoresSent)
                {
                    _serverPushDueTime = _timeProvider.GetLocalNow().AddMilliseconds(ServerEventPushFrequencyMilliseconds);
                    return null;
                }
                break;

            case PushResult.FullSyncRequired:
                _logger.LogWarning("Server failed push and requested full sync.");
                using (_lockObject.EnterScope())
                {
                    _isFullServerSyncPending = true;
                    _serverPushDueTime = null;
                }
                return 0;
        }

        return ReattemptFrequencyMilliseconds;
    }

    /// <summary>
    /// Links the caller's token with a private source that Abort can cancel, so a trigger stops the
    /// current run without cancelling the caller.
    /// </summary>
    private async Task<(SynchronizationStatus Status, int? WaitTime)> ProcessSynchronizationAsync(
        CancellationToken cancellationToken,
        Action<int, int, bool>? onPullProgress = null,
        bool flushPendingOnly = false)
    {
        using var cancellationTokenSource = new CancellationTokenSource();
        using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, cancellationTokenSource.Token);
        cancellationToken = linkedCts.Token;

        using (_lockObject.EnterScope())
        {
            _canceler = cancellationTokenSource;
        }

        try
        {
            // With no leader known, neither branch runs and the pass reports Success with no wait.
            if (_isLeader.GetValueOrDefault())
            {
                var result = await ProcessServerAsync(cancellationToken, onPullProgress, flushPendingOnly);
                return (result.Status, result.WaitTime);
            }
            else if (_isLeader == false)
            {
                if (flushPendingOnly)
                {
                    _logger.LogInformation("Skipping flush-pending state synchronization; this device is not the leader.");
                    return (SynchronizationStatus.Success, null);
                }

                if (_leaderDevice.HasValue)
                {
                    var result = await ProcessLeaderAsync(_leaderDevice.Value, cancellationToken, onPullProgress);
                    return (result.Status, result.WaitTime);
                }
            }
        }
        catch (OperationCanceledException)
        {
            // Cancellation from Abort ends the run quietly as Success; cancellation from the
            // caller propagates.
            if (!cancellationTokenSource.IsCancellationRequested)
            {
                throw;
            }
        }
        finally
        {
            // Cleared so that a later Abort does not cancel the source of a finished run.
            using (_lockObject.EnterScope())
            {
                _canceler = null;
            }
        }

        return (SynchronizationStatus.Success, null);
    }

    /// <summary>
    /// Called with the lock held. For example, with host 3, leader 3 makes isLeader true, leader 5
    /// makes it false, and no leader makes it null.
    /// </summary>
    private bool SetLeader(int? leaderDevice)
    {
        var isLeader = leaderDevice.HasValue
            ? (bool?)(leaderDevice == _hostDevice)
            : null;

        _leaderDevice = leaderDevice;

        if (isLeader != _isLeader)
        {
            var wasLeader = _isLeader.GetValueOrDefault();
            var wasFollower = _isLeader == false;
            _isLeader = isLeader;

            // Leaving the follower role drops any pending leader request.
            if (wasFollower)
            {
                _leaderSyncRequested = null;
                _leaderSyncType = null;
            }

            // Becoming leader starts collecting events for the server and forces a full server
            // sync.
            if (_isLeader.GetValueOrDefault())
            {
                _eventsLocal!.EventsAdded += EventService_EventsAdded;
                _eventsLocal!.EventsIgnored += EventService_EventsIgnored;
                TriggerServerSync();
                return true;
            }
            else if (wasLeader)
            {
                // Losing leadership stops collecting and discards all pending server work.
                _eventsLocal!.EventsAdded -= EventService_EventsAdded;
                _eventsLocal!.EventsIgnored -= EventService_EventsIgnored;

                _isFullServerSyncPending = false;
                _serverPushDueTime = null;

                _serverEventQueue.Clear();
                _serverIgnoreQueue.Clear();
            }

            if (_isLeader == false)
            {
                TriggerLeaderSync(Synchronization.LeaderSyncType.Full);
                return true;
            }
        }
        else if (_isLeader == false)
        {
            // Even when the role is unchanged, a follower that receives a leader report does a
            // full leader sync.
            TriggerLeaderSync(Synchronization.LeaderSyncType.Full);
            return true;
        }

        // False means no sync was queued, either because no leader is known or because this device
        // already led.
        return false;
    }

    /// <summary>
    /// Aborts the current run and stamps a new request time, which ProcessLeaderResultAsync uses to
    /// detect requests made during a run; the type given replaces any pending type.
    /// </summary>
    private void TriggerLeaderSync(LeaderSyncType type)
    {
        _logger.LogDebug("Triggering {Type} leader sync.", type);

        using (_lockObject.EnterScope())
        {
            Abort();
            _leaderSyncRequested = _timeProvider.GetLocalNow();
            _leaderSyncType = type;
        }
    }

    /// <summary>
    /// Aborts the current run and replaces any scheduled push with a full sync on the next pass.
    /// </summary>
    private void TriggerServerSync()
    {
        _logger.LogDebug("Triggering server sync.");

        using (_lockObject.EnterScope())
        {
            Abort();
            _isFullServerSyncPending = true;
            _serverPushDueTime = null;
        }
    }
}
