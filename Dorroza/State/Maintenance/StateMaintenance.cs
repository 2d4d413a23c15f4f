/*
 * Carries out state maintenance by building a new task for each call, which gets the shared state
 * and event processor, and running it at once. No task outlives its call, so the maps a purge
 * builds start empty every time.
 */
using Dorroza.State.Eventing;
using Dorroza.State.Maintenance.Tasks;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Maintenance;

// No interfaces since internal to the library.
#pragma warning disable CA1812

internal class StateMaintenance : IStateMaintenance
{
    private readonly IEventProcessorInternal _eventProcessor;
    private readonly ILogger _logger;

    private readonly IStateInternal _state;

    //--------------------------------------------------------------------------

    public StateMaintenance(
        IStateInternal state,
        IEventProcessorInternal eventProcessor,
        ILogger<StateMaintenance> logger)
    {
        _eventProcessor = eventProcessor;
        _logger = logger;
        _state = state;
    }

    //--------------------------------------------------------------------------

    public DateTimeOffset GetLastInactiveEndTime(DateTimeOffset startTime)
    {
        // Only this task receives the logger; the purge task is built without one.
        var task = new GetLastInactiveEndTimeTask(startTime, _state, _eventProcessor, _logger);

        return task.Execute();
    }

    //--------------------------------------------------------------------------

    public void Purge(HashSet<Guid> deletedObjectIds, List<DeviceSequence> deviceSequences)
    {
        // Purge returns nothing; removals act on the shared state, and device sequences go to the
        // event processor.
        var task = new PurgeTask(deletedObjectIds, deviceSequences, _state, _eventProcessor);
        task.Execute();
    }
}
