/*
 * Routes state notifications to handlers. Initialize subscribes to two message types that arrive
 * from the server connection and five that arrive through the peer notification service. Each
 * callback asks the handler factory for a matching handler and passes it to Invoke. Invoke starts
 * the handler through the task statics without awaiting it, so callbacks return at once. A failing
 * handler is logged and reported instead of being thrown back to the notifying side.
 */
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Server;
using Dorroza.Logging;
using Dorroza.State.Services.Notifications.Handlers;
using Dorroza.State.Services.Offset.Notifications;
using Dorroza.State.Services.Synchronization.Notifications;
using Dorroza.State.Site;
using Dorroza.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Notifications;

internal class NotificationDispatcher : INotificationDispatcher
{
    private readonly INotificationHandlerFactory _handlerFactory;

    private readonly ILogger _logger;

    private readonly INotificationService _notificationService;

    private readonly IServerCommunication _serverCommunication;

    private readonly ITaskStatics _taskStatics;

    public NotificationDispatcher(INotificationHandlerFactory handlerFactory,
        IServerCommunication serverCommunication,
        INotificationService notificationService, ITaskStatics taskStatics,
        ILogger<NotificationDispatcher> logger)
    {
        _handlerFactory = handlerFactory;
        _logger = logger;
        _notificationService = notificationService;
        _serverCommunication = serverCommunication;
        _taskStatics = taskStatics;
    }

    /// <summary>
    /// Nothing is dispatched until this runs. IgnoreEventMessage and PurgeLocalStateMessage are
    /// subscribed on both channels. The Server_ and Leader_ callbacks differ only in the boolean
    /// they pass to the factory: true for the server source and false for the notification-service
    /// source.
    /// </summary>
    public void Initialize()
    {
        _serverCommunication.SubscribeNotification<IgnoreEventMessage>(
            Server_IgnoreEventMessage);
        _serverCommunication.SubscribeNotification<PurgeLocalStateMessage>(
            Server_PurgeLocalState);

        _notificationService.Subscribe<IgnoreEventMessage>(Leader_IgnoreEventMessage);
        _notificationService.Subscribe<LeaderOffsetChangedMessage>(
            Leader_LeaderOffsetChanged);
        _notificationService.Subscribe<LeaderStateSynchronizedMessage>(
            Leader_LeaderStateSynchronized);
        _notificationService.Subscribe<PurgeLocalStateMessage>(Leader_PurgeLocalStateMessage);

        _notificationService.Subscribe<StateEventGeneratedMessage>(Peer_StateEventGenerated);
    }

    private void Invoke(IHandler handler)
    {
        // The started work is not awaited here, so exceptions cannot reach the caller. The
        // try/catch inside the lambda is the only place a handler failure is observed.
        _taskStatics.Run(async () =>
        {
            try
            {
                await handler.ExecuteAsync();
            }
            catch (Exception e)
            {
                _logger.LogAndReportError(e, "Unexpected error while processing state notification.");
            }
        });
    }

    private void Leader_IgnoreEventMessage(IgnoreEventMessage message)
    {
        // False marks the message as having arrived through the notification service;
        // Server_IgnoreEventMessage builds the same handler with true.
        IHandler handler = _handlerFactory.CreateIgnoreEvent(message, false);
        Invoke(handler);
    }

    private void Leader_LeaderOffsetChanged(LeaderOffsetChangedMessage message)
    {
        IHandler handler = _handlerFactory.CreateLeaderOffsetChanged(message);
        Invoke(handler);
    }

    private void Leader_LeaderStateSynchronized(LeaderStateSynchronizedMessage message)
    {
        IHandler handler = _handlerFactory.CreateLeaderStateSynchronized(message);
        Invoke(handler);
    }

    private void Leader_PurgeLocalStateMessage(PurgeLocalStateMessage message)
    {
        // Same source flag as Leader_IgnoreEventMessage: false here, true in
        // Server_PurgeLocalState.
        IHandler handler = _handlerFactory.CreatePurgeLocalState(message, false);
        Invoke(handler);
    }

    private void Peer_StateEventGenerated(StateEventGeneratedMessage message)
    {
        IHandler handler = _handlerFactory.CreateStateEventGenerated(message);
        Invoke(handler);
    }

    private void Server_IgnoreEventMessage(IgnoreEventMessage message)
    {
        IHandler handler = _handlerFactory.CreateIgnoreEvent(message, true);
        Invoke(handler);
    }

    private void Server_PurgeLocalState(PurgeLocalStateMessage message)
    {
        IHandler handler = _handlerFactory.CreatePurgeLocalState(message, true);
        Invoke(handler);
    }
}
