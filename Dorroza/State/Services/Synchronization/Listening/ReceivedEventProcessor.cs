/*
 * Applies one received event to the local event store, first handling any gap in that device's
 * sequence. If the event is ahead of the next expected sequence, a non-final attempt gives up and
 * waits. The final attempt instead fetches the missing range from the device through the events
 * client, checks the count, and adds those events in order before the event itself. Each step
 * returns false on failure, and ExecuteAsync passes that result up.
 */
namespace Dorroza.State.Services.Synchronization.Listening;

using Dorroza.State.Eventing;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Services.Peering;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

internal class ReceivedEventProcessor : IReceivedEventProcessor
{
    private readonly IEvent _event;
    private readonly IEventService _eventService;
    private readonly bool _finalAttempt;
    private readonly ILogger _logger;
    private readonly IEventsServiceClient _serviceClient;

    public ReceivedEventProcessor(IEvent @event, 
        bool finalAttempt, 
        IEventService eventService,
        IEventsServiceClient serviceClient, 
        ILogger logger)
    {
        _event = @event;
        _eventService = eventService;
        _finalAttempt = finalAttempt;
        _logger = logger;
        _serviceClient = serviceClient;
    }

    public async Task<bool> ExecuteAsync(CancellationToken cancellationToken)
    {
        if (!await ResolveMissingEventsAsync(cancellationToken))
            return false;

        return await AddReceivedEventAsync(_event);
    }

    private async Task<bool> AddReceivedEventAsync(IEvent @event)
    {
        // Duplicates are always ignored, and WarnOnFailure is added only when this is not the
        // final attempt. Success means the service returned a non-null result. Events are stored
        // under _event.Device, which is also the device the missing events are requested from.
        AddReceivedEventsOptions options = AddReceivedEventsOptions.IgnoreDuplicates;

        if (!_finalAttempt)
        {
            options |= AddReceivedEventsOptions.WarnOnFailure;
        }

        return await _eventService.AddReceivedEventsAsync(
            new List<IEvent>(1) { @event },
            _event.Device,
            options)
            is not null;
    }

    private async Task<bool> LoadMissingEventsAsync(EventRequest neededEvents, CancellationToken cancellationToken)
    {
        var retrievedEvents = await _serviceClient.GetEventsAsync(
            _event.Device,
            new List<EventRequest>(1) { neededEvents },
            neededEvents.Count,
            cancellationToken);

        if (!VerifyMissingEvents(neededEvents, retrievedEvents))
            return false;

        // Cannot be null here, because VerifyMissingEvents returned false for null. Events are
        // added in the order they were returned, and the first failure stops the loop.
        foreach (var retrievedEvent in retrievedEvents!)
        {
            if (!await AddReceivedEventAsync(retrievedEvent))
                return false;
        }

        return true;
    }

    private async Task<bool> ResolveMissingEventsAsync(CancellationToken cancellationToken)
    {
        var toSequence = _event.Sequence;
        // With no stored sequence for the device, the next expected sequence is 1. Example: if
        // next is 4 and the event is 7, the request is for 3 events starting at 4 (4, 5, 6); an
        // event of 4 or lower needs nothing.
        var fromSequence = _eventService.GetNextSequence(_event.Device) ?? 1;

        if (toSequence > fromSequence)
        {
            if (_finalAttempt)
            {
                _logger.LogWarning("Received event {EventId} when expecting sequence {Sequence}. Attempting to retrieve missing events.", _event.GetIdentifier(), fromSequence);
                var missingEvents = new EventRequest(_event.Device,
                    fromSequence,
                    toSequence - fromSequence);

                return await LoadMissingEventsAsync(missingEvents, cancellationToken);
            }

            _logger.LogWarning("Received event {EventId} when expecting sequence {Sequence}. Waiting for missing events.", _event.GetIdentifier(), fromSequence);
            return false;
        }

        // An event at or below the expected sequence goes straight to AddReceivedEventAsync.
        return true;
    }

    private bool VerifyMissingEvents(EventRequest neededEvents, List<IEvent>? retrievedEvents)
    {
        // Failures are logged as errors on the final attempt and as warnings otherwise.
        var logLevel = _finalAttempt
            ? LogLevel.Error
            : LogLevel.Warning;

        if (retrievedEvents == null)
        {
            _logger.Log(logLevel, "Failed retrieving needed events from Device {Device}.", _event.Device);
            return false;
        }

        // A reply with the wrong count is rejected outright, and none of its events are added.
        if (retrievedEvents.Count != neededEvents.Count)
        {
            _logger.Log(logLevel,
                "Needed {NeededCount} events from Device {Device} but received {ReceivedCount}.",
                neededEvents.Count,
                _event.Device,
                retrievedEvents.Count);

            return false;
        }
        else
        {
            _logger.LogDebug("Received {Count} needed events from Device {Device}.",
                retrievedEvents.Count,
                _event.Device);
        }

        return true;
    }
}
