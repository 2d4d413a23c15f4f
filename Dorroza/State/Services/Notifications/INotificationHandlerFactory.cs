/*
 * Factory contract that turns each incoming notification message into an IHandler, whose
 * ExecuteAsync then does the work. The ignore-event and purge-local-state creators also take a
 * fromServer flag, which is passed to the handler along with the message.
 */
#nullable enable
using Dorroza.State.Services.Notifications.Handlers;
using Dorroza.State.Services.Offset.Notifications;
using Dorroza.State.Services.Synchronization.Notifications;
using Dorroza.State.Site;

namespace Dorroza.State.Services.Notifications;

internal interface INotificationHandlerFactory
{
    IHandler CreateIgnoreEvent(IgnoreEventMessage message, bool fromServer);

    IHandler CreateLeaderOffsetChanged(LeaderOffsetChangedMessage message);

    IHandler CreateLeaderStateSynchronized(LeaderStateSynchronizedMessage message);

    IHandler CreatePurgeLocalState(PurgeLocalStateMessage message, bool fromServer);

    IHandler CreateStateEventGenerated(StateEventGeneratedMessage message);
}
