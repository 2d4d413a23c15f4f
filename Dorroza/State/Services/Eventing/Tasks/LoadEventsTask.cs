/*
 * Reads all stored events from the repository and feeds them to the event processor, returning
 * Success, Error or Unsupported. On the first load it returns Unsupported before reading anything
 * if the repository reports events unsupported by the processor's minimum version, then processes
 * without a reset using the caller's token. On later loads it holds the processor's lock and
 * processes with reset and no cancellation, so a reload is not cut short.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dorroza.State.Eventing;
using Dorroza.State.Persistence;
using Dorroza.Logging;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Eventing.Tasks;

internal class LoadEventsTask
    (bool isFirstLoad, IStateRepository repository, IEventProcessor eventProcessor, ILogger logger) :
    ILoadEventsTask
{
    private readonly IEventProcessor _eventProcessor = eventProcessor;
    private readonly bool _isFirstLoad = isFirstLoad;
    private readonly ILogger _logger = logger;
    private readonly IStateRepository _repository = repository;
    
    public async Task<EventLoadResult> ExecuteAsync(CancellationToken cancellationToken)
    {
        if (_isFirstLoad && 
            await _repository.HasUnsupportedEvents(_eventProcessor.MinimumVersion, cancellationToken))
        {
            return EventLoadResult.Unsupported;
        }
        
        var events = await _repository.GetEventsAsync(cancellationToken);

        var result = true;
        
        if (_isFirstLoad)
        {
            _logger.LogDebug("Found {Count} events to load.", events.Count);
            result = ProcessEvents(events, false, cancellationToken);
            _logger.LogDebug("Events loaded.");
        }
        else
        {
            _logger.LogDebug("Reloading state.");
            // Other code that locks the same object waits until the reset and replay have
            // finished.
            lock (_eventProcessor.LockObject)
            {
                result = ProcessEvents(events, true, CancellationToken.None);
            }

            _logger.LogDebug("State reload returned {Result}.", result);
        }

        return result ? EventLoadResult.Success : EventLoadResult.Error;
    }

    /// <summary>
    /// An empty list returns true without calling the processor, so a reload of an empty store
    /// never resets state.
    /// </summary>
    bool ProcessEvents(List<Event> events, bool reset, CancellationToken cancellationToken)
    {
        if (events.Count > 0)
        {
            try
            {
                _eventProcessor.ProcessEvents(events, reset, cancellationToken);
            }
            catch (ProcessingException e)
            {
                _logger.LogAndReportError("Unhandled exception loading events: {Error}", e.Message);
                return false;
            }
            catch (Exception e)
            {
                _logger.LogAndReportError(e, "Unhandled exception loading events.");
                return false;
            }
        }

        return true;
    }
}
