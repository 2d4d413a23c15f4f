/*
 * Contract that tracks which peer devices are synchronized, with a count, a per-device query and
 * setter, a change event, and Start/Stop lifecycle.
 */
#nullable enable
namespace Dorroza.State.Services.Synchronization;

internal interface IPeerSynchronizationStatusService
{
    int SynchronizedPeerCount { get; }

    event Action<int, bool>? PeerSynchronizedChanged;

    bool IsPeerSynchronized(int device);

    void SetPeerStatus(int device, bool synchronized);

    void Start();

    void Stop();
}
