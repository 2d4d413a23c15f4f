/*
 * Adds locally generated and received events by feeding each through the event processor under its
 * lock and persisting it to the repository, then raises EventsAdded or EventsIgnored. Batch adds,
 * ignores and state loads are delegated to task objects from the task factory. LoadEventsAsync
 * rebuilds state when an ignore takes effect or when an add fails after the repository write was
 * attempted. _stateLoaded decides whether the load task is created in its first-load mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Dorroza.State.Eventing;
using Dorroza.State.Persistence;
using Dorroza.State.Services.Eventing.Tasks;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Eventing;

// Internal service used to perform main state actions.
internal class EventService : IEventService
{
    private readonly IEventConverter _eventConverter;
    private readonly IEventProcessor _eventProcessor;
    private readonly ILogger<EventService> _logger;
    private readonly IStateRepository _repository;
    /// <summary>
    /// Stays false until a load returns anything other than Unsupported, and while false the load
    /// task is created with true.
    /// </summary>
    private bool _stateLoaded;
    private readonly IEventServiceTaskFactory _taskFactory;
    private readonly ITimeProvider _timeProvider;

    public EventService(
        IStateRepository repository,
        IEventProcessor eventProcessor,
        IEventServiceTaskFactory taskFactory,
        IEventConverter eventConverter,
        ITimeProvider timeProvider,
        ILogger<EventService> logger)
    {
        _eventConverter = eventConverter;
        _eventProcessor = eventProcessor;
        _logger = logger;
        _repository = repository;
        _taskFactory = taskFactory;
        _timeProvider = timeProvider;
    }

    public event Action<EventsAddedDetails>? EventsAdded;

    public event Action<EventsIgnoredDetails>? EventsIgnored;

    public async Task AddGeneratedEventAsync(IEvent @event)
    {
        _logger.LogDebug("Adding locally generated event.");
        await AddEventAsync(@event, true);
        _logger.LogDebug("Locally generated event {EventId} added.", @event.GetIdentifier());
        // The event is still announced through EventsAdded below even when IsIgnored is set.
        if (@event.IsIgnored)
        {
            _logger.LogError("Locally generated event {EventId} ignored.", @event.GetIdentifier());
        }
        RaiseEventsAdded([@event], @event.Device, false);
    }

    public async Task<bool> AddReceivedEventAsync(IEvent @event)
    {
        _logger.LogDebug("Adding received event {EventId}.", @event.GetIdentifier());
        var added = await AddEventAsync(@event, false);
        _logger.LogDebug("Received event {EventId} added.", @event.GetIdentifier());
        return added;
    }

    public async Task<List<EventIdentifier>> AddReceivedEventsAsync(List<IEvent> events, int? fromDevice,
        AddReceivedEventsOptions options)
    {
        // The batch task receives this service. Its EventAdded notifications are collected so one
        // EventsAdded covers the whole batch, and none is raised when nothing was added.
        var task = _taskFactory.CreateAddReceivedEvents(events, options, this);
        var addedEvents = new List<IEvent>();
        task.EventAdded += addedEvents.Add;
        var res = await task.ExecuteAsync();
        if (addedEvents.Count > 0) RaiseEventsAdded(addedEvents, fromDevice, options.HasFlag(AddReceivedEventsOptions.FromSync));
        return res;
    }

    public async Task<List<EventInfo>> GetEventsAsync(List<EventRequest> neededEvents, int maxEvents,
        CancellationToken cancellationToken)
    {
        var repositoryEvents = await _repository.GetEventsAsync(neededEvents, maxEvents, cancellationToken);
        return repositoryEvents.Select(_eventConverter.GetEventInfo).ToList();
    }

    public async Task<IEvent?> GetLastEventAsync()
    {
        return await _repository.GetLastEventAsync(default);
    }

    public async Task<DateTimeOffset?> GetLastSynchronizedAsync(CancellationToken cancellationToken)
    {
        return await _repository.GetLastSynchronizedAsync(cancellationToken);
    }

    public int? GetNextSequence(int device)
    {
        return _eventProcessor.GetNextSequence(device);
    }

    public async Task<EventSummary> GetSummaryAsync(CancellationToken cancellationToken)
    {
        var devices = await _repository.GetEventSummariesAsync(cancellationToken);
        if (devices.Count > 0)
        {
            // Ignored events are queried only when at least one device summary exists; otherwise
            // both lists come back empty.
            var ignoredEvents = await _repository.GetIgnoredEventsAsync(cancellationToken);
            return new EventSummary(devices, ignoredEvents);
        }
        return new EventSummary(new List<DeviceEventSummary>(), new List<EventIdentifier>());
    }

    public async Task<bool?> IgnoreEventAsync(EventIdentifier @event)
    {
        // The task returns a three-state result: true reloads state and then raises EventsIgnored,
        // null raises it without reloading, and false does neither.
        var wasIgnored = await _taskFactory.CreateIgnoreEvent(@event).ExecuteAsync();
        if (wasIgnored == true)
        {
            await LoadEventsAsync(CancellationToken.None);
        }
        if (wasIgnored != false)
        {
            var evtDet = new EventsIgnoredDetails([@event], null, false);
            EventsIgnored?.Invoke(evtDet);
        }
        return wasIgnored;
    }

    public async Task<List<EventIdentifier>> IgnoreEventsAsync(List<EventIdentifier> events, int? fromDevice,
        CancellationToken cancellationToken)
    {
        // State is reloaded once for the whole batch, only when something was ignored, and not
        // with the caller's token. The details carry the caller's device and are flagged as from
        // sync.
        var ignored = await _taskFactory.CreateIgnoreEvents(events).ExecuteAsync(cancellationToken);
        if (ignored.Count > 0)
        {
            await LoadEventsAsync(CancellationToken.None);
            var evtDet = new EventsIgnoredDetails(ignored, fromDevice, true);
            EventsIgnored?.Invoke(evtDet);
        }
        return ignored;
    }

    public async Task<EventLoadResult> LoadEventsAsync(CancellationToken cancellationToken)
    {
        var result = await _taskFactory.CreateLoadEvents(!_stateLoaded).ExecuteAsync(cancellationToken);
        if (result != EventLoadResult.Unsupported) _stateLoaded = true;
        return result;
    }

    public async Task SetLastSynchronizedAsync(DateTimeOffset time, CancellationToken cancellationToken)
    {
        await _repository.SetLastSynchronizedAsync(time, cancellationToken);
    }

    /// <summary>
    /// Returns true only for Success. Any result other than Duplicate is still written to the
    /// repository, so such an event is stored yet reported as not added.
    /// </summary>
    private async Task<bool> AddEventAsync(IEvent evt, bool wasGenerated)
    {
        var options = wasGenerated ? ProcessEventOptions.SetSourceInfo : ProcessEventOptions.None;
        var added = false;
        try
        {
            // The Received stamp, the processor step and the repository write all run under the
            // processor's lock, so another add holding that lock cannot interleave between them.
            lock (_eventProcessor.LockObject)
            {
                evt.Received = _timeProvider.GetLocalNow();
                var result = _eventProcessor.ProcessEvent(evt, options);
                if (result != EventProcessResult.Duplicate)
                {
                    added = true;
                    _repository.AddEvent((Event)evt);
                }
                return result == EventProcessResult.Success;
            }
        }
        catch (Exception ex)
        {
            // A throw after the repository write was attempted comes after the processor already
            // took the event, so state is reloaded. This sits outside the lock because a lock body
            // cannot contain an await.
            if (added)
            {
                _logger.LogWarning("Reloading state due to failure adding event {EventId} to database.", evt.GetIdentifier());
                await LoadEventsAsync(CancellationToken.None);
            }
            // Rethrows the original exception with its stack trace preserved; the following throw
            // is never reached.
            ExceptionDispatchInfo.Capture(ex).Throw();
            throw;
        }
    }

    private void RaiseEventsAdded(List<IEvent> events, int? fromDevice, bool fromSync)
    {
        var details = new EventsAddedDetails(events, fromDevice, fromSync);
        RaiseEventsAdded(details);
    }

    private void RaiseEventsAdded(EventsAddedDetails details)
    {
        EventsAdded?.Invoke(details);
    }
}
