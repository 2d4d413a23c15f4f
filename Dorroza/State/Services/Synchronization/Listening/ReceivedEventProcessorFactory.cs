/*
 * Builds a ReceivedEventProcessor for a single event, passing every processor the same local event
 * service, events client and logger. The timedOut flag becomes the processor's final-attempt flag,
 * which allows missing events to be retrieved.
 */
namespace Dorroza.State.Services.Synchronization.Listening;

using Dorroza.State.Eventing;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Services.Peering;
using Microsoft.Extensions.Logging;

internal class ReceivedEventProcessorFactory : IReceivedEventProcessorFactory
{
    private readonly IEventsServiceClient _eventsLeader;
    private readonly IEventService _eventsLocal;
    private readonly ILogger _logger;

    public ReceivedEventProcessorFactory(IEventService eventsLocal, IEventsServiceClient eventsLeader, ILogger<IEventListenerService> logger)
    {
        _eventsLeader = eventsLeader;
        _eventsLocal = eventsLocal;
        _logger = logger;
    }

    public IReceivedEventProcessor CreateProcessor(IEvent @event, bool timedOut)
    {
        return new ReceivedEventProcessor(@event, timedOut, _eventsLocal, _eventsLeader, _logger);
    }
}
