/*
 * Contract for the event-listener engine, which takes received events, tracks the leader and peer
 * synchronization, processes asynchronously returning an integer, and terminates. AddReceivedEvent
 * and OnPeerSynchronized each report a bool.
 */
#nullable enable
using Dorroza.State.Eventing;

namespace Dorroza.State.Services.Synchronization.Listening;

internal interface IEventListenerProcessor
{
    int QueuedEventCount { get; }

    bool AddReceivedEvent(IEvent @event);

    void Initialize(int? leaderDevice, bool isSynchronizedWithLeader);

    void OnLeaderChanged(int? leaderDevice);

    bool OnPeerSynchronized(int device);

    Task<int> ProcessAsync(CancellationToken cancellationToken);

    void Terminate();
}
