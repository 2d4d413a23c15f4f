using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorroza.State.Eventing;
using Dorroza.Logging;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Eventing.Tasks;

/// <summary>
/// Applies a batch of events received from peer devices one by one, raising EventAdded for each one
/// the event service accepted. The task holds the list it was given and processes it in order.
/// </summary>
internal class AddReceivedEventsTask
    (List<IEvent> events, AddReceivedEventsOptions options, IEventService eventService, ILogger logger) :
    IAddReceivedEventsTask
{
    private readonly IEventService _eventService = eventService;
    private readonly List<IEvent> _events = events;
    private readonly ILogger _logger = logger;
    private readonly AddReceivedEventsOptions _options = options;
    
    public event Action<IEvent>? EventAdded;

    /// <summary>
    /// Returns null when any event threw, otherwise the identifiers of events that became ignored
    /// while being applied. An empty list means none did.
    /// </summary>
    public async Task<List<EventIdentifier>?> ExecuteAsync()
    {
        var ignoredEvents = await ProcessEventsAsync();
        
        if (ignoredEvents == null)
        {
            return null;
        }
        
        return ignoredEvents
            .Select(i => new EventIdentifier(i.Device, i.Sequence))
            .ToList();
    }

    private async Task<List<IEvent>?> ProcessEventsAsync()
    {
        List<IEvent> ignoredEvents = [];
            
        foreach (var evt in _events)
        {
            _logger.LogDebug("Processing received event {EventId}.", evt.GetIdentifier());

            // A device's next sequence above the event's sequence means the event is already
            // stored. With next sequence 12, events 0 to 11 from that device are skipped without
            // calling the service.
            if (_options.HasFlag(AddReceivedEventsOptions.IgnoreDuplicates))
            {
                var sequence = _eventService.GetNextSequence(evt.Device);

                if (sequence > evt.Sequence)
                {
                    // Record already exists in the database. Skip processing.
                    continue;
                }
            }

            bool? added;
            // Captured before the add call because applying the event can change IsIgnored. The
            // comparison below needs the value from before.
            var initiallyIgnored = evt.IsIgnored;

            try
            {
                added = await _eventService.AddReceivedEventAsync(evt);

                if (!initiallyIgnored && evt.IsIgnored == true)
                {
                    // Event is initially not ignored but was ignored when 
                    // processed. This generally means that the logic for ignoring
                    // the event has changed from the version where the event was
                    // generated. This happens when a conflict is resolved by 
                    // the leader during synchronization. After synchronization,
                    // the leader re-broadcasts events, and this can occur causing
                    // previously unignored events to become ignored. Since the 
                    // broadcast event is newer, they typically always take last
                    // write wins. This may cause confusion when the issue arises
                    // though.
                    ignoredEvents.Add(evt);
                    // An event that became ignored still counts as added, so EventAdded fires for
                    // it even when the service returned false.
                    added = true;
                }
            }
            catch (Exception e)
            {
                if (_options.HasFlag(AddReceivedEventsOptions.WarnOnFailure))
                {
                    _logger.LogWarning(
                        "Unhandled exception processing received event {EventId}: {Message}",
                        evt.GetIdentifier(),
                        e.Message);
                }
                else
                {
                    _logger.LogAndReportError(
                        e,
                        "Unhandled exception processing received event {EventId}: {Message}",
                        evt.GetIdentifier(),
                        e.Message);
                }

                // The first failure stops the batch and the caller gets null, so later events in
                // the list are not applied. Handlers have already been told about events added
                // before the failure.
                return null;
            }

            if (added == true)
            {
                EventAdded?.Invoke(evt);
            }
        }

        return ignoredEvents;
    }
}
