/*
 * Builds AdvanceOffsetTask instances and supplies the shared notification service, so callers pass
 * only the new offset and the offset service to update.
 */
using Dorroza.Communication.Peer.Notifications;

namespace Dorroza.State.Services.Offset.Tasks;

internal class OffsetTaskFactory : IOffsetTaskFactory
{
    private readonly INotificationService _notificationService;

    public OffsetTaskFactory(INotificationService notificationService)
    {
        _notificationService = notificationService;
    }

    public IAdvanceOffsetTask CreateAdvanceOffset(DateTimeOffset newOffset,
        IOffsetServiceInternal offsetService)
    {
        // OffsetService passes itself as offsetService, which lets the task call SetOffsetAsync
        // back on it.
        return new AdvanceOffsetTask(newOffset, offsetService, _notificationService);
    }
}
