using Dorroza.Data;
using Dorroza.State.Eventing;
using Dorroza.State.Persistence;
using Dorroza.State.Maintenance;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services;

/// <summary>
/// Implementation of the IPurgeTarget for purging state data.
/// </summary>
/// <param name="stateMaintenance">The state maintenance service.</param>
/// <param name="eventProcessor">The event processor service.</param>
/// <param name="state">The state service.</param>
/// <param name="repository">The state repository.</param>
/// <param name="logger">The logger instance.</param>
internal class StatePurgeTarget(
    IStateMaintenance stateMaintenance,
    IEventProcessor eventProcessor,
    IState state,
    IStateRepository repository,
    ILogger<StatePurgeTarget> logger
    ) : IPurgeTarget
{
    /// <summary>
    /// Purges state data from the repository before a specified date.
    /// </summary>
    /// <param name="deletedBefore">The date before which the state data should be purged.</param>
    /// <param name="context">The purge context.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public async Task PurgeAsync(DateTimeOffset deletedBefore, PurgeContext context, CancellationToken cancellationToken)
    {
        logger.LogDebug("Purging state before {DeletedBefore}", deletedBefore);

        // The database delete runs before any lock is taken. Holding the state lock across this
        // await would block state access for its whole duration.
        var deletedEvents = await repository.DeleteEventsBeforeAsync(deletedBefore, cancellationToken);

        // we can't lock the state while we are performing database operations
        // so we lock the event processor to prevent any new events from being processed

        lock (eventProcessor.LockObject)
        {
            // Device sequences are read under the event-processor lock, so no new event can change
            // them before Purge uses them.
            var deviceSequences = repository.GetDeviceSequences();

            // The state lock is nested inside the processor lock. Keep this order wherever both
            // locks are taken.
            using (state.LockObject.EnterScope())
            {
                stateMaintenance.Purge(deletedEvents, deviceSequences);
            }
        }
    }
}
