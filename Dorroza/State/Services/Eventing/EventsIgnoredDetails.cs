/*
 * Read-only payload for EventsIgnored. Single ignores from IgnoreEventAsync carry a null device
 * and FromSync false, while batches from IgnoreEventsAsync carry the caller's device and FromSync
 * true.
 */
using System.Collections.Generic;
using Dorroza.State.Eventing;

namespace Dorroza.State.Services.Eventing;

public class EventsIgnoredDetails
{
    private readonly int? _fromDevice;
    private readonly bool _fromSync;
    private readonly List<EventIdentifier> _ignored;

    public EventsIgnoredDetails(List<EventIdentifier> ignored, int? fromDevice, bool fromSync)
    {
        _fromDevice = fromDevice;
        _fromSync = fromSync;
        _ignored = ignored;
    }

    public int? FromDevice => _fromDevice;

    public bool FromSync => _fromSync;

    public List<EventIdentifier> Ignored => _ignored;
}
