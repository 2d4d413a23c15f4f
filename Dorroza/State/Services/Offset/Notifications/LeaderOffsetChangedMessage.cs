/*
 * Immutable notification carrying a newly set offset, broadcast by AdvanceOffsetTask and handled
 * through NotificationDispatcher.
 */
namespace Dorroza.State.Services.Offset.Notifications;

internal class LeaderOffsetChangedMessage : Notification.Site.IMessage
{
    private readonly DateTimeOffset _newOffset;

    public LeaderOffsetChangedMessage(DateTimeOffset newOffset)
    {
        _newOffset = newOffset;
    }

    public DateTimeOffset NewOffset => _newOffset;
}
