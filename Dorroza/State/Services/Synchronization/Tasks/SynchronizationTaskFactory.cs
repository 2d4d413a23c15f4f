using Dorroza.Communication.Peer.Notifications;
using Dorroza.State.Eventing;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Services.Peering;
using Dorroza.State.Services.Offset;
using Dorroza.State.Services.Synchronization.Tasks.Leader;
using Dorroza.State.Services.Synchronization.Tasks.Server;
using Dorroza.State.Services.Server;
using Microsoft.Extensions.Logging;
using LeaderEventsServiceClient = Dorroza.State.Services.Peering.IEventsServiceClient;
using ServerEventsServiceClient = Dorroza.State.Services.Server.IEventsServiceClient;

namespace Dorroza.State.Services.Synchronization.Tasks;

/// <summary>
///     Defines the primary state event <see cref="ISynchronizationTask" /> factory service.
/// </summary>
/// <param name="offsetLocal">
///     The <see cref="IOffsetServiceInternal" /> implementation to use.
/// </param>
/// <param name="offsetLeader">
///     The <see cref="IStateServiceClient" /> implementation to use.
/// </param>
/// <param name="offsetServer">
///     The <see cref="IOffsetServiceClient" /> implementation to use.
/// </param>
/// <param name="eventsLocal">
///     The <see cref="IEventService" /> implementation to use.
/// </param>
/// <param name="eventsLeader">
///     The <see cref="LeaderEventsServiceClient" /> implementation to use.
/// </param>
/// <param name="eventsServer">
///     The <see cref="ServerEventsServiceClient" /> implementation to use.
/// </param>
/// <param name="serverConverter">
///     The <see cref="IServerConverter" /> implementation to use.
/// </param>
/// <param name="eventConverter">
///     The <see cref="IEventConverter" /> implementation to use.
/// </param>
/// <param name="eventProcessor">
///     The <see cref="IEventProcessor"/> implementation to use.
/// </param>
/// <param name="notificationService">
///     The <see cref="INotificationService" /> implementation to use.
/// </param>
/// <param name="logger">
///     The <see cref="ILogger" /> implementation to use.
/// </param>
internal class SynchronizationTaskFactory(
    IOffsetServiceInternal offsetLocal,
    IStateServiceClient offsetLeader,
    IOffsetServiceClient offsetServer,
    IEventService eventsLocal,
    LeaderEventsServiceClient eventsLeader,
    ServerEventsServiceClient eventsServer,
    IServerConverter serverConverter,
    IEventConverter eventConverter,
    IEventProcessor eventProcessor,
    INotificationService notificationService,
    ILogger<SynchronizationService> logger)
    : ISynchronizationTaskFactory
{
    private readonly IEventConverter _eventConverter = eventConverter;
    private readonly IEventProcessor _eventProcessor = eventProcessor;
    private readonly LeaderEventsServiceClient _eventsLeader = eventsLeader;
    private readonly IEventService _eventsLocal = eventsLocal;
    private readonly ServerEventsServiceClient _eventsServer = eventsServer;
    private readonly ILogger _logger = logger;
    private readonly IStateServiceClient _offsetLeader = offsetLeader;
    private readonly IOffsetServiceInternal _offsetLocal = offsetLocal;
    private readonly IOffsetServiceClient _offsetServer = offsetServer;
    private readonly INotificationService _notificationService = notificationService;
    private readonly IServerConverter _serverConverter = serverConverter;

    /// <inheritdoc />
    public IPullEventsFromLeaderTask CreatePullEventsFromLeader(
        int leaderDevice,
        List<EventRequest> neededEvents,
        Action<int, int, bool>? onPullProgress = null)
    {
        return new PullEventsFromLeaderTask(
            leaderDevice,
            neededEvents,
            _eventsLeader,
            _eventsLocal,
            onPullProgress,
            _logger);
    }

    /// <inheritdoc />
    public IPullEventsFromServerTask CreatePullEventsFromServer(
        List<EventRequest> neededEvents,
        Action<int, int, bool>? onPullProgress = null)
    {
        return new PullEventsFromServerTask(
            neededEvents,
            _eventsServer,
            _eventsLocal,
            _serverConverter,
            onPullProgress,
            _logger);
    }

    /// <inheritdoc />
    public IPushEventsToLeaderTask CreatePushEventsToLeader(int leaderDevice, List<EventInfo> events)
    {
        return new PushEventsToLeaderTask(
            leaderDevice,
            events,
            _eventsLeader,
            _eventsLocal,
            _logger);
    }

    /// <inheritdoc />
    public IPushEventsToServerTask CreatePushEventsToServer(List<IEvent> events)
    {
        // Converts domain events to EventInfo and forwards to the EventInfo overload, so both
        // overloads create the same task.
        var eventInfos = events.Select(_eventConverter.GetEventInfo).ToList();
        return CreatePushEventsToServer(eventInfos);
    }

    /// <inheritdoc />
    public IPushEventsToServerTask CreatePushEventsToServer(List<EventInfo> events)
    {
        return new PushEventsToServerTask(
            events,
            _eventsServer,
            _serverConverter,
            _logger);
    }

    /// <inheritdoc />
    public IPushIgnoresToServerTask CreatePushIgnoresToServer(List<EventIdentifier> ignores)
    {
        return new PushIgnoresToServerTask(
            ignores,
            _eventsServer,
            _serverConverter,
            _logger);
    }

    /// <inheritdoc />
    public ISynchronizeLeaderStateTask CreateSynchronizeLeaderState(int leaderDevice, LeaderSyncType syncType)
    {
        // The events task receives this factory so it can create pull and push tasks for the same
        // leader.
        var syncLeaderEvents = new SynchronizeLeaderEventsTask(
            leaderDevice,
            _eventsLeader,
            _eventsLocal,
            this,
            _logger);

        var syncLeaderState = new SynchronizeLeaderOffsetTask(
            leaderDevice,
            _offsetLeader,
            _offsetLocal,
            _eventProcessor,
            _logger);

        // The leader offset task and the leader events task are combined with the local offset
        // service into a single task that runs by sync type.
        return new SynchronizeLeaderStateTask(syncType, syncLeaderState, _offsetLocal, syncLeaderEvents);
    }

    /// <inheritdoc />
    public ISynchronizeServerStateTask CreateSynchronizeServerState(int version)
    {
        // The offset task gets the notification service; the events task gets the version and this
        // factory, so it can create further server pull and push tasks.
        var syncServerOffset = new SynchronizeServerOffsetTask(
            _offsetLocal,
            _offsetServer,
            _notificationService,
            _logger);

        var syncServerEvents = new SynchronizeServerEventsTask(
            version,
            _eventsServer,
            _eventsLocal,
            _serverConverter,
            this,
            _logger);

        return new SynchronizeServerStateTask(syncServerOffset, syncServerEvents);
    }
}
