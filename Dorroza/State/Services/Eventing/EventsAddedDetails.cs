/*
 * Read-only payload for EventsAdded. It holds the caller's list by reference, together with the
 * source device (which may be null) and whether the events arrived through synchronization.
 */
using System.Collections.Generic;
using Dorroza.State.Eventing;

namespace Dorroza.State.Services.Eventing;

public class EventsAddedDetails
{
    private readonly List<IEvent> _events;
    private readonly int? _fromDevice;
    private readonly bool _fromSync;

    public EventsAddedDetails(List<IEvent> events, int? fromDevice, bool fromSync)
    {
        _events = events;
        _fromDevice = fromDevice;
        _fromSync = fromSync;
    }

    public List<IEvent> Events => _events;

    public int? FromDevice => _fromDevice;

    public bool FromSync => _fromSync;
}
