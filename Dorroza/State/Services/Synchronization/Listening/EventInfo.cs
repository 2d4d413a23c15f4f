/*
 * Pairs a received event with the local time it arrived and a deadline chosen by the caller;
 * EventListenerProcessor sets that deadline one second after arrival.
 */
namespace Dorroza.State.Services.Synchronization.Listening;

using Dorroza.State.Eventing;
using System;

internal class EventInfo
{
    public EventInfo(IEvent @event, DateTimeOffset received, DateTimeOffset timeout)
    {
        Event = @event;
        Received = received;
        Timeout = timeout;
    }

    internal IEvent Event { get; }

    internal DateTimeOffset Received { get; }

    internal DateTimeOffset Timeout { get; }
}
