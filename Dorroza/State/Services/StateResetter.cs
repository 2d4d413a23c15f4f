/*
 * Wipes all stored state, reloads events through the event service, then has the processor run
 * over an empty event list with its flag set to true.
 */
using Dorroza.State.Eventing;
using Dorroza.State.Persistence;
using Dorroza.State.Services.Eventing;

namespace Dorroza.State.Services;

internal class StateResetter(IStateRepository repository, IEventService eventService, IEventProcessor eventProcessor) : IStateResetter
{
    public async Task ResetStateAsync(CancellationToken cancellationToken)
    {
        await repository.DeleteAllStateAsync(cancellationToken);

        await eventService.LoadEventsAsync(cancellationToken);

        eventProcessor.ProcessEvents(Array.Empty<IEvent>(), true, cancellationToken);
    }
}
