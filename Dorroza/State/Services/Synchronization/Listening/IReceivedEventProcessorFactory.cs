/*
 * Factory that creates a processor for one received event, given a timedOut flag.
 */
#nullable enable
using Dorroza.State.Eventing;

namespace Dorroza.State.Services.Synchronization.Listening;

internal interface IReceivedEventProcessorFactory
{
    IReceivedEventProcessor CreateProcessor(IEvent @event, bool timedOut);
}
