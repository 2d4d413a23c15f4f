/*
 * Applies ignore requests to event stores. For each type entry it finds the store by type name and
 * asks it to ignore the listed events for the task's business date.
 */
using Dorroza.State.Eventing;
using Microsoft.Extensions.Logging;

namespace Dorroza.Communication.Peer.Eventing.Tasks;

internal class IgnoreEventsTask
{
    private readonly DateOnly _businessDate;
    private readonly List<EventTypeIdentifiers> _events;
    private readonly Dictionary<string, IEventStore> _eventStores;
    private readonly ILogger _logger;

    public IgnoreEventsTask(DateOnly businessDate, List<EventTypeIdentifiers> events, Dictionary<string, IEventStore> eventStores, ILogger logger)
    {
        _businessDate = businessDate;
        _eventStores = eventStores;
        _logger = logger;
        _events = events;
    }

    internal async Task ExecuteAsync()
    {
        foreach (var events in _events)
        {
            if (_eventStores.TryGetValue(events.Type, out var eventStore))
            {
                await eventStore.IgnoreEventsAsync(_businessDate, events.Events);
            }
            else
            {
                // An unknown type is logged and skipped, and entries for the other types are still
                // processed.
                _logger.LogError("Unable to ignore events for unknown type '{Type}'.", events.Type);
            }
        }
    }
}
