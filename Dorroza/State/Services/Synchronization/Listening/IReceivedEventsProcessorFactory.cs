/*
 * Factory that builds a received-events processor bound to the given EventInfo list.
 */
#nullable enable
using Dorroza.State.Services.Eventing;

namespace Dorroza.State.Services.Synchronization.Listening;

internal interface IReceivedEventsProcessorFactory
{
    IReceivedEventsProcessor CreateProcessor(List<EventInfo> events);
}
