/*
 * Runs the leader offset task, for a full sync only, and then the leader events task.
 */
namespace Dorroza.State.Services.Synchronization.Tasks.Leader;

using Dorroza.State.Services.Offset;
using System;
using System.Threading;
using System.Threading.Tasks;

internal class SynchronizeLeaderStateTask : ISynchronizeLeaderStateTask
{
    private readonly ISynchronizeLeaderEventsTask _eventsTask;
    private readonly IOffsetServiceInternal _localOffset;
    private readonly ISynchronizeLeaderOffsetTask _offsetTask;
    private readonly LeaderSyncType _syncType;

    public SynchronizeLeaderStateTask(
        LeaderSyncType syncType,
        ISynchronizeLeaderOffsetTask offsetTask,
        IOffsetServiceInternal localOffset,
        ISynchronizeLeaderEventsTask eventsTask)
    {
        _eventsTask = eventsTask;
        _localOffset = localOffset;
        _offsetTask = offsetTask;
        _syncType = syncType;
    }

    public async Task<SynchronizationStatus> ExecuteAsync(CancellationToken cancellationToken,
        Action<int, int, bool>? onPullProgress = null)
    {
        // Any sync type other than Full skips the offset step and uses the local offset as it
        // stands.
        if (_syncType == LeaderSyncType.Full)
        {
            if (!await _offsetTask.ExecuteAsync(cancellationToken))
            {
                return SynchronizationStatus.GeneralError;
            }
        }

        // Without a local offset, event synchronization is skipped and Success is returned. For
        // example, a non-Full sync on a device with no offset succeeds with nothing done.
        if (!_localOffset.OffsetInternal.HasValue)
        {
            return SynchronizationStatus.Success;
        }

        return await _eventsTask.ExecuteAsync(cancellationToken, onPullProgress);
    }
}
