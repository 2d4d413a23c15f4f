/*
 * Keeps local state in step with the leader and the server. StartAsync subscribes to network,
 * leader, offset, server-connection and upgrade events, initializes the processor, runs one sync
 * directly and then starts a background loop that calls ProcessAsync. Each event handler asks the
 * processor whether the change matters and wakes the loop only when it answers true. The last
 * status is cached so listeners hear only transitions. StopAsync stops the loop, pushes pending
 * events once more and detaches the handlers that StartAsync attached.
 */
using Dorroza.Communication;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Server;
using Dorroza.Logging;
using Dorroza.State.Eventing;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Services.Offset;
using Dorroza.State.Services.Synchronization.Listening;
using Dorroza.State.Services.Synchronization.Notifications;
using Dorroza.Threading;
using Dorroza.Upgrade;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Synchronization;

/// <summary>
///     Defines the primary state synchronization service.
/// </summary>
internal class SynchronizationService : ISynchronizationService
{
    private readonly IBackgrounder _backgrounder;
    private readonly ICommunicationStatus _communicationStatus;
    private readonly ILeaderService _leaderService;
    private readonly ILogger<SynchronizationService> _logger;
    private readonly INotificationService _notifications;
    private readonly IOffsetServiceInternal _offsetLocal;
    private readonly IPeerSynchronizationStatusService _peerSynchronizationStatus;
    private readonly ISynchronizationProcessor _processor;
    private readonly IEventListenerService _receivedEventService;
    private readonly IServerConnectionStatus _serverConnectionStatus;
    /// <summary>
    /// Null until the first SetStatus call, so that first call always raises StatusChanged, even
    /// for Success.
    /// </summary>
    private SynchronizationStatus? _status;
    /// <summary>
    /// Read from the upgrade service in StartAsync and set to true by the upgrade handler; no shown
    /// path sets it back to false.
    /// </summary>
    private bool _upgradeRequired;
    private readonly IUpgradeService _upgradeService;

    /// <summary>
    ///     Initializes a new instance of the <see cref="SynchronizationService" /> class.
    /// </summary>
    /// <param name="processor">
    ///     The <see cref="ISynchronizationProcessor" /> implementation to use.
    /// </param>
    /// <param name="peerSynchronizationStatus">
    ///     The <see cref="IPeerSynchronizationStatusService" /> implementation to use.
    /// </param>
    /// <param name="eventListenerService">
    ///     The <see cref="IEventListenerService" /> implementation to use.
    /// </param>
    /// <param name="offsetLocal">
    ///     The <see cref="IOffsetServiceInternal" /> implementation to use.
    /// </param>
    /// <param name="leaderService">
    ///     The <see cref="ILeaderService" /> implementation to use.
    /// </param>
    /// <param name="notifications">
    ///     The <see cref="INotificationService" /> implementation to use.
    /// </param>
    /// <param name="communicationStatus">
    ///     The <see cref="ICommunicationStatus" /> implementation to use.
    /// </param>
    /// <param name="serverConnectionStatus">
    ///     The <see cref="IServerConnectionStatus" /> implementation to use.
    /// </param>
    /// <param name="upgradeService">
    ///     The <see cref="IUpgradeService" /> implementation to use.
    /// </param>
    /// <param name="backgrounderFactory">
    ///     The <see cref="IBackgrounderFactory" /> implementation to use.
    /// </param>
    /// <param name="logger">
    ///     The <see cref="ILogger{TCategoryName}" /> implementation to use.
    /// </param>
    public SynchronizationService(
        ISynchronizationProcessor processor,
        IPeerSynchronizationStatusService peerSynchronizationStatus,
        IEventListenerService eventListenerService,
        IOffsetServiceInternal offsetLocal,
        ILeaderService leaderService,
        INotificationService notifications,
        ICommunicationStatus communicationStatus,
        IServerConnectionStatus serverConnectionStatus,
        IUpgradeService upgradeService,
        IBackgrounderFactory backgrounderFactory,
        ILogger<SynchronizationService> logger)
    {
        // The loop's work is ProcessAsync, but the loop is only started at the end of StartAsync,
        // after the direct initial sync.
        _backgrounder = backgrounderFactory.Create(ProcessAsync, logger);
        _communicationStatus = communicationStatus;
        _leaderService = leaderService;
        _logger = logger;
        _notifications = notifications;
        _offsetLocal = offsetLocal;
        _peerSynchronizationStatus = peerSynchronizationStatus;
        _processor = processor;
        _receivedEventService = eventListenerService;
        _serverConnectionStatus = serverConnectionStatus;
        _upgradeService = upgradeService;
    }

    /// <inheritdoc />
    public event Action<int, int, bool>? PullingEvents;

    /// <inheritdoc />
    public event Action<SynchronizationStatus>? StatusChanged;

    /// <inheritdoc />
    public event Action? SynchronizationCompleted;

    /// <inheritdoc />
    public event Action<bool>? SynchronizationStarted;

    /// <inheritdoc />
    public event Action? SynchronizationWaitingForLeader;

    /// <inheritdoc />
    public void OnLeaderOffsetChanged(DateTimeOffset newOffset)
    {
        // The processor decides whether the new leader offset calls for a sync; a true result
        // wakes the loop instead of waiting for its next run.
        if (_processor.OnLeaderOffsetChanged(newOffset))
        {
            _backgrounder.Wake();
        }
    }

    /// <inheritdoc />
    public void OnLeaderStateSynchronized(
        LeaderStateChangeType changeType,
        int leaderDevice,
        int? followerDevice)
    {
        if (_processor.OnLeaderStateSynchronized(changeType, leaderDevice, followerDevice))
        {
            _backgrounder.Wake();
        }
    }

    /// <inheritdoc />
    public async Task StartAsync(CancellationToken cancellationToken)
    {
        _logger.LogDebug("Initializing state synchronization service.");
        // Handlers are attached before the initial sync, so changes that arrive during it still
        // reach the processor.
        _communicationStatus.NetworkAvailabilityChanged += CommunicationStatus_NetworkAvailabilityChanged;
        _leaderService.LeaderChanged += LeaderService_LeaderChanged;
        _offsetLocal.OffsetChanged += OffsetService_OffsetChanged;
        _serverConnectionStatus.StatusChanged += ServerConnectionStatus_StatusChanged;
        _upgradeService.UpgradeRequired += UpgradeService_UpgradeRequired;
        _upgradeRequired = _upgradeService.IsUpgradeRequired;
        _peerSynchronizationStatus.Start();

        // When an upgrade is required, incoming state events are not listened for at all.
        if (!_upgradeRequired)
        {
            _receivedEventService.Start();
        }

        await _processor.InitializeAsync(cancellationToken);
        await EnsureSynchronizedAsync(cancellationToken);

        // The loop is not started if an upgrade is required or if the initial sync ended in
        // StateError. With no network, the status stays null or becomes GeneralError, and the loop
        // still starts.
        if (!_upgradeRequired && _status != SynchronizationStatus.StateError)
        {
            _backgrounder.Start();
        }
    }

    /// <inheritdoc />
    public async Task StopAsync(CancellationToken cancellationToken)
    {
        // The listener and loop are stopped first, so no background run overlaps the final flush
        // below.
        _receivedEventService.Stop();
        _backgrounder.Stop();

        try
        {
            _logger.LogInformation("Pushing pending state events to server as part of shutdown.");
            // Only pending local events are pushed here: no progress callback is passed, and the
            // returned version is discarded.
            var (status, _) = await _processor.ProcessAsync(cancellationToken, flushPendingOnly: true);

            if (status == SynchronizationStatus.Success)
            {
                _logger.LogInformation("Successfully pushed pending state events to server.");
            }
            else
            {
                _logger.LogWarning(
                    "Failed to push pending state events to server during shutdown.  Status: {Status}.",
                    status);
            }
        }
        catch (Exception ex)
        {
            // Any exception is caught and reported, so the handlers below are still detached.
            _logger.LogAndReportError(ex, "Unexpected error pushing pending state events to server during shutdown.");
        }

        _peerSynchronizationStatus.Stop();
        _communicationStatus.NetworkAvailabilityChanged -= CommunicationStatus_NetworkAvailabilityChanged;
        _leaderService.LeaderChanged -= LeaderService_LeaderChanged;
        _offsetLocal.OffsetChanged -= OffsetService_OffsetChanged;
        _serverConnectionStatus.StatusChanged -= ServerConnectionStatus_StatusChanged;
        _upgradeService.UpgradeRequired -= UpgradeService_UpgradeRequired;
    }

    /// <inheritdoc />
    public void Synchronize(IEvent evt)
    {
        var message = new StateEventGeneratedMessage(evt);
        // The event is already stored here (CommandReporter), so only peers are sent it.
        _notifications.Broadcast(message);
    }

    /// <summary>
    /// Returns the processor's sync state version, or -1 when an upgrade is required; in that case
    /// the processor is not called and the status is left unchanged.
    /// </summary>
    internal async Task<int> ProcessAsync(CancellationToken cancellationToken)
    {
        if (_upgradeRequired)
        {
            _logger.LogDebug("Skipping state synchronization due to upgrade required.");
            return -1;
        }

        var (status, syncStateVersion) = await _processor.ProcessAsync(cancellationToken, OnPullProgress);
        SetStatus(status);

        return syncStateVersion;
    }

    private void CommunicationStatus_NetworkAvailabilityChanged(bool isAvailable)
    {
        _logger.LogDebug("Network availability changed.");

        if (isAvailable)
        {
            _backgrounder.Wake();
        }
    }

    /// <summary>
    /// Runs the first sync during StartAsync, before the loop exists.
    /// </summary>
    private async Task EnsureSynchronizedAsync(CancellationToken cancellationToken)
    {
        if (!_communicationStatus.IsNetworkAvailable)
        {
            _logger.LogDebug("Skipping initial state synchronization due to no network.");

            // Without network, GeneralError is set only if no sync has ever succeeded. A device
            // that has synced before keeps a null status, and no event fires.
            if (!_processor.LastSynchronized.HasValue)
            {
                SetStatus(SynchronizationStatus.GeneralError);
            }

            return;
        }

        SynchronizationWaitingForLeader?.Invoke();
        // Waits for a leader to be known before deciding which side to sync from.
        await _leaderService.WaitForLeaderAsync(cancellationToken);

        // IsLeader is compared with true, so null counts as not leader. Only a leader that has
        // synced before skips this step; followers always sync here, and so does a leader that has
        // never synced.
        if (_leaderService.IsLeader == true && _processor.LastSynchronized != null)
        {
            _logger.LogDebug("Skipping initial state synchronization due to leader and previously synchronized.");
            return;
        }

        var leader = _leaderService.IsLeader == true;
        SynchronizationStarted?.Invoke(leader);
        // The returned version is ignored here; the result reaches listeners through SetStatus
        // inside ProcessAsync.
        await ProcessAsync(cancellationToken);
    }

    private void LeaderService_LeaderChanged(int? leaderDevice)
    {
        _logger.LogDebug("Processing leader change in state synchronization service.");

        if (_processor.OnLeaderChanged(leaderDevice))
        {
            _backgrounder.Wake();
        }
    }

    /// <summary>
    /// Only the fromSync flag is passed on; the offset value itself is not used here.
    /// </summary>
    private void OffsetService_OffsetChanged(DateTimeOffset offset, bool fromSync)
    {
        if (_processor.OnOffsetChanged(fromSync))
        {
            _backgrounder.Wake();
        }
    }

    /// <summary>
    /// Relays processor progress to PullingEvents: pulled count, expected total, and whether the
    /// events came from the server.
    /// </summary>
    private void OnPullProgress(int pulled, int total, bool isFromServer)
    {
        PullingEvents?.Invoke(pulled, total, isFromServer);
    }

    private void ServerConnectionStatus_StatusChanged(object? sender, bool connected)
    {
        if (_processor.OnServerConnectionStatusChanged(connected))
        {
            _backgrounder.Wake();
        }
    }

    private void SetStatus(SynchronizationStatus status)
    {
        // Events fire only on a change. Success followed by Success raises them once, while
        // GeneralError followed by Success raises SynchronizationCompleted again.
        if (_status != status)
        {
            _status = status;

            if (status == SynchronizationStatus.Success)
            {
                // SynchronizationCompleted is raised before StatusChanged for the same transition.
                SynchronizationCompleted?.Invoke();
            }

            StatusChanged?.Invoke(status);
        }
    }

    private void UpgradeService_UpgradeRequired()
    {
        // The loop keeps running; each later ProcessAsync call checks this flag and returns -1
        // without syncing.
        _upgradeRequired = true;
        _logger.LogDebug("Disabling state event receiving due to upgrade required.");
        _receivedEventService.Stop();
    }
}
