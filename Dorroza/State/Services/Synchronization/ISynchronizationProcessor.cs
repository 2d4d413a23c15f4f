/*
 * Contract for the synchronization engine, with cancellable setup, a nullable last-synchronized
 * time, and On* callbacks for leader, offset and connection changes that each return a bool.
 */
#nullable enable
using Dorroza.State.Services.Synchronization.Notifications;

namespace Dorroza.State.Services.Synchronization;

internal interface ISynchronizationProcessor
{
    DateTimeOffset? LastSynchronized { get; }

    Task InitializeAsync(CancellationToken cancellationToken);

    bool OnLeaderChanged(int? leaderDevice);

    bool OnLeaderOffsetChanged(DateTimeOffset newOffset);

    bool OnLeaderStateSynchronized(LeaderStateChangeType changeType, int leaderDevice, int? followerDevice);

    bool OnOffsetChanged(bool fromSync);

    bool OnServerConnectionStatusChanged(bool connected);

    /// <summary>
    /// Returns a status paired with an integer wait time; the progress callback and
    /// flushPendingOnly are optional and default to null and false.
    /// </summary>
    Task<(SynchronizationStatus Status, int WaitTime)> ProcessAsync(
        CancellationToken cancellationToken,
        Action<int, int, bool>? onPullProgress = null,
        bool flushPendingOnly = false);
}
