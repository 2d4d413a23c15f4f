/*
 * Stores a batch of received events in the per-type event stores and reports which events became
 * ignored. When the batch is not from a sync, each event type is first checked for a sequence gap
 * against its store. Any missing range is fetched from the sending peer and stored before the
 * batch itself. Events are grouped by runtime type name, which must match a key in the store
 * dictionary.
 */
using Dorroza.State.Eventing;
using Microsoft.Extensions.Logging;

namespace Dorroza.Communication.Peer.Eventing.Tasks;

internal class AddEventsTask
{
    private readonly List<IEvent> _events;
    private readonly Dictionary<string, IEventStore> _eventStores;
    private readonly bool _fromSync;
    private readonly ILogger _logger;
    private readonly Peering.IPeer? _peer;

    internal AddEventsTask(List<IEvent> events, bool fromSync, Dictionary<string, IEventStore> eventStores, Peering.IPeer? peer, ILogger logger)
    {
        _events = events;
        _eventStores = eventStores;
        _fromSync = fromSync;
        _logger = logger;
        _peer = peer;
    }

    internal async Task<List<EventTypeIdentifiers>> ExecuteAsync()
    {
        if (!_fromSync)
        {
            await LoadMissingEventsAsync();
        }
        // Only events that became ignored in this batch are returned; those among the fetched
        // missing events are not included.
        return await ProcessEventsAsync(_events);
    }

    private List<DeviceEventTypeInfo> IdentifyMissingEvents()
    {
        var needed = new List<DeviceEventTypeInfo>();
        foreach (var group in _events.GroupBy(i => i.GetType()))
        {
            var name = group.Key.Name;
            if (_eventStores.TryGetValue(name, out var eventStore))
            {
                // Only the first event of each type group is checked, against the next sequence
                // the store expects for that event's device. Example: the store expects 5 and the
                // first event has sequence 8, so 3 events starting at 5 are requested.
                var next = group.First();
                var expected = next.Sequence;
                var actual = eventStore.GetNextSequence(next.Device);
                if (expected > actual)
                {
                    _logger.LogWarning("Received event {EventId} when expecting sequence {Sequence}. Attempting to retrieve missing events.",
                        next.GetIdentifier(), actual);
                    var info = new DeviceEventTypeInfo(name, actual, expected - actual);
                    needed.Add(info);
                }
            }
        }
        return needed;
    }

    private async Task LoadMissingEventsAsync()
    {
        var missingEvents = IdentifyMissingEvents();
        if (missingEvents.Count > 0)
        {
            // The first event supplies the device and business date used for the whole request.
            var firstEvent = _events.First();
            if (_peer == null)
            {
                _logger.LogWarning("Identified {Count} needed events but no peer for Device {Number}.", missingEvents.Count, firstEvent.Device);
                return;
            }
            var newEvents = await _peer.GetDeviceEventsAsync(firstEvent.BusinessDate, missingEvents);
            _logger.LogDebug("Received {Count} needed events from Device {Number}.", newEvents.Count, firstEvent.Device);
            if (newEvents.Count > 0)
            {
                // Fetched events are stored before the received ones, so the store receives the
                // earlier sequences first.
                await ProcessEventsAsync(newEvents);
            }
        }
    }

    private async Task<List<EventTypeIdentifiers>> ProcessEventsAsync(IEnumerable<IEvent> events)
    {
        var ignoredEvents = new List<EventTypeIdentifiers>();
        foreach (var group in events.GroupBy(i => i.GetType()))
        {
            var name = group.Key.Name;
            if (_eventStores.TryGetValue(name, out var eventStore))
            {
                var results = await ProcessEventsAsync(group, eventStore, name);
                if (results.Count > 0)
                {
                    var identifiers = results.Select(i => new EventIdentifier(i.Device, i.Sequence)).ToList();
                    var typeIdentifiers = new EventTypeIdentifiers(name, identifiers);
                    ignoredEvents.Add(typeIdentifiers);
                }
            }
            else
            {
                _logger.LogError("Received events for unknown type '{Type}'.",
                    name);
            }
        }
        return ignoredEvents;
    }

    private async Task<List<IEvent>> ProcessEventsAsync(IEnumerable<IEvent> events, IEventStore eventStore, string name)
    {
        var ignoredEvents = new List<IEvent>();
        foreach (var evt in events)
        {
            // IsIgnored is read before and after the add. Only events the store newly marked as
            // ignored are reported, not ones that arrived already ignored.
            var ignored = evt.IsIgnored;
            try
            {
                await eventStore.AddEventAsync(evt);
                if (!ignored && evt.IsIgnored)
                {
                    ignoredEvents.Add(evt);
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Unhandled exception processing received event {EventId} for type {Type}: {Message}",
                    evt.GetIdentifier(), name, e.Message);
            }
        }
        return ignoredEvents;
    }
}
