/*
 * Declares event processing. A single event with options returns an EventProcessResult, while the
 * batch call takes a reset flag and a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;

namespace Dorroza.State.Eventing;

public interface IEventProcessor
{
    int CurrentVersion { get; }

    object LockObject { get; }

    int MinimumVersion { get; }

    /// <summary>
    /// The nullable return lets a device have no next sequence.
    /// </summary>
    int? GetNextSequence(int device);
    EventProcessResult ProcessEvent(IEvent evt, ProcessEventOptions options = ProcessEventOptions.None);
    void ProcessEvents(IEnumerable<IEvent> events, bool reset, CancellationToken cancellationToken);
}
