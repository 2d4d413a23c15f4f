/*
 * Sets a new offset through the offset service with fromSync false and then broadcasts a
 * LeaderOffsetChangedMessage carrying the same value.
 */
using Dorroza.Communication.Peer.Notifications;
using Dorroza.State.Services.Offset.Notifications;

namespace Dorroza.State.Services.Offset.Tasks;

internal class AdvanceOffsetTask : IAdvanceOffsetTask
{
    private readonly DateTimeOffset _newOffset;

    private readonly INotificationService _notificationService;
    private readonly IOffsetServiceInternal _offsetService;

    public AdvanceOffsetTask(DateTimeOffset newOffset, IOffsetServiceInternal offsetService,
        INotificationService notificationService)
    {
        _newOffset = newOffset;
        _notificationService = notificationService;
        _offsetService = offsetService;
    }

    public async Task ExecuteAsync(CancellationToken cancellationToken)
    {
        await _offsetService.SetOffsetAsync(_newOffset, false, cancellationToken);
        // If SetOffsetAsync throws, this line is never reached, so no broadcast announces an
        // offset that was not stored.
        NotifyFollowers();
    }

    private void NotifyFollowers()
    {
        var message = new LeaderOffsetChangedMessage(_newOffset);
        _notificationService.Broadcast(message);
    }
}
