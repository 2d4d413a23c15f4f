/*
 * Factory for the synchronization task objects that run against a leader device or the server. The
 * leader tasks take the leader's device number, and both pull tasks accept an optional progress
 * callback that defaults to null.
 */
#nullable enable
using Dorroza.State.Eventing;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Services.Synchronization.Tasks.Leader;
using Dorroza.State.Services.Synchronization.Tasks.Server;

namespace Dorroza.State.Services.Synchronization.Tasks;

internal interface ISynchronizationTaskFactory
{
    IPullEventsFromLeaderTask CreatePullEventsFromLeader(
        int leaderDevice,
        List<EventRequest> neededEvents,
        Action<int, int, bool>? onPullProgress = null);

    IPullEventsFromServerTask CreatePullEventsFromServer(
        List<EventRequest> neededEvents,
        Action<int, int, bool>? onPullProgress = null);

    IPushEventsToLeaderTask CreatePushEventsToLeader(
        int leaderDevice,
        List<EventInfo> events);

    /// <summary>
    /// Server push has two overloads, one for IEvent lists and one for EventInfo lists, and both
    /// return the same task type.
    /// </summary>
    IPushEventsToServerTask CreatePushEventsToServer(List<IEvent> events);

    IPushEventsToServerTask CreatePushEventsToServer(List<EventInfo> events);

    IPushIgnoresToServerTask CreatePushIgnoresToServer(List<EventIdentifier> ignores);

    ISynchronizeLeaderStateTask CreateSynchronizeLeaderState(int leaderDevice, LeaderSyncType syncType);

    ISynchronizeServerStateTask CreateSynchronizeServerState(int version);
}
