/*
 * Builds the event service's task objects, handing each the repository, event processor and logger
 * this factory was constructed with, so every task logs under the EventService category. Each call
 * creates a new task.
 */
using Dorroza.State.Eventing;
using Dorroza.State.Persistence;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

namespace Dorroza.State.Services.Eventing.Tasks;

internal class EventServiceTaskFactory
    (IStateRepository repository, IEventProcessor eventProcessor, ILogger<EventService> logger) :
    IEventServiceTaskFactory
{
    private readonly IEventProcessor _eventProcessor = eventProcessor;
    private readonly ILogger _logger = logger;
    private readonly IStateRepository _repository = repository;
    
    /// <summary>
    /// The event service comes from the caller, not from this factory; the add task calls back into
    /// it for each event's sequence check and add.
    /// </summary>
    public IAddReceivedEventsTask CreateAddReceivedEvents(
        List<IEvent> events,
        AddReceivedEventsOptions options,
        IEventService eventService) =>
        new AddReceivedEventsTask(events, options, eventService, _logger);
    public IIgnoreEventTask CreateIgnoreEvent(EventIdentifier @event) =>
        new IgnoreEventTask(@event, _repository, _logger);

    public IIgnoreEventsTask CreateIgnoreEvents(List<EventIdentifier> events) =>
        new IgnoreEventsTask(events, _repository, _logger);

    public ILoadEventsTask CreateLoadEvents(bool isFirstLoad) =>
        new LoadEventsTask(isFirstLoad, _repository, _eventProcessor, _logger);
}
