/*
 * Contract for the synchronization service, which callers start and stop asynchronously, feed
 * single events through Synchronize, and notify of leader offset and leader state changes. Its
 * events report pull progress, status changes, a start that carries a bool, completion, and
 * waiting for a leader.
 */
#nullable enable
using Dorroza.State.Eventing;
using Dorroza.State.Services.Synchronization.Notifications;

namespace Dorroza.State.Services.Synchronization;

internal interface ISynchronizationService
{
    event Action<int, int, bool> PullingEvents;

    event Action<SynchronizationStatus> StatusChanged;

    event Action SynchronizationCompleted;

    event Action<bool> SynchronizationStarted;

    event Action SynchronizationWaitingForLeader;

    void OnLeaderOffsetChanged(DateTimeOffset newOffset);

    void OnLeaderStateSynchronized(LeaderStateChangeType changeType, int leaderDevice, int? followerDevice);

    Task StartAsync(CancellationToken cancellationToken);

    Task StopAsync(CancellationToken cancellationToken);

    void Synchronize(IEvent evt);
}
