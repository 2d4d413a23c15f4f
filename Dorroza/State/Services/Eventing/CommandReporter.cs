using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dorroza.State.Commands;
using Dorroza.State.Eventing;
using Dorroza.State.Services.Synchronization;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Eventing;

// Internal class used to report commands outside event sourcing.  These are always
// reported locally then consumed by any command consumers registered to the dependency
// injection container (across Dorroza projects).  These commands are also queued then
// sent to upstream peers for event sourcing on other devices.
//
// There are some instances where the application (i.e. the user,) could attempt to perform
// the same command multiple times while the database is processing a previous attempt.
// For commands that are expected to be performed infrequently, the lock ensures that
// commands are not accidentally processed multiple times simultaneously.  For commands
// like starting or ending a chip, attempting to do so twice would cause an error, and
// it is desired to avoid the error in those instances.
//
// In all other cases, this lock should have little to no impact on operations.
internal class CommandReporter : ICommandReporter
{
    private readonly IEnumerable<ICommandConsumer> _commandConsumers;
    private readonly IEventService _eventService;
    private readonly ILogger _logger;
    private readonly SemaphoreSlim _lockSemaphore;
    private readonly ISynchronizationService _synchronizationService;

    public CommandReporter(
        IEventService eventService,
        ISynchronizationService synchronizationService,
        IEnumerable<ICommandConsumer> commandConsumers,
        ILogger<CommandReporter> logger)
    {
        _commandConsumers = commandConsumers;
        _eventService = eventService;
        _logger = logger;
        // Initial and maximum count of one makes this a mutual-exclusion lock that can be awaited.
        _lockSemaphore = new SemaphoreSlim(1, 1);
        _synchronizationService = synchronizationService;
    }

    public async Task ReportAsync(ICommand command)
    {
        // Use a lock to ensure that the same event isn't reported twice asynchronously.
        var evtCommand = new Event() { Command = command };
        // Only one report at a time may add and forward its event, so a repeated command waits
        // until the earlier attempt is stored and sent before it is processed.
        await _lockSemaphore.WaitAsync();
        try
        {
            await _eventService.AddGeneratedEventAsync(evtCommand);
            _logger.LogDebug("Notifying peers of locally generated event {EventId}.", evtCommand.GetIdentifier());
            // Runs only after the event has been added locally, so peers are never sent an event
            // this device failed to store.
            _synchronizationService.Synchronize(evtCommand);
        }
        finally
        {
            _lockSemaphore.Release();
        }

        // Consumers run after the lock is released, so a slow consumer does not hold up other
        // reports; an exception thrown by the add step skips them entirely.
        foreach (var c in _commandConsumers)
        {
            await c.ConsumeCommandAsync(command);
        }
    }
}
