/*
 * Contract for receiving events, with a Start/Stop lifecycle and a flag for queued events.
 */
#nullable enable
using Dorroza.State.Eventing;

namespace Dorroza.State.Services.Synchronization.Listening;

internal interface IEventListenerService
{
    bool HasQueuedEvents { get; }

    void ReceiveEvent(IEvent @event);

    void Start();

    void Stop();
}
