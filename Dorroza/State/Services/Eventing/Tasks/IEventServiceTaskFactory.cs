/*
 * Creates the tasks the event service runs: adding received events, ignoring one or many events,
 * and loading stored events, with a new task per call.
 */
using System.Collections.Generic;
using Dorroza.State.Eventing;

namespace Dorroza.State.Services.Eventing.Tasks;

internal interface IEventServiceTaskFactory
{
    IAddReceivedEventsTask CreateAddReceivedEvents(
        List<IEvent> events, 
        AddReceivedEventsOptions options,
        IEventService eventService);

    IIgnoreEventTask CreateIgnoreEvent(EventIdentifier @event);

    IIgnoreEventsTask CreateIgnoreEvents(List<EventIdentifier> events);

    ILoadEventsTask CreateLoadEvents(bool isFirstLoad);
}
