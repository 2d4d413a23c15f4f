using Dorroza.State.Services.Eventing;
using EventSummary = Dorroza.State.Services.Eventing.EventSummary;

namespace Dorroza.State.Services.Synchronization.Tasks.Server;

/// <summary>
/// Task to handle synchronizing the offset and events with the server.
/// </summary>
/// <param name="offsetTask">The offset task.</param>
/// <param name="eventsTask">The events task.</param>
internal class SynchronizeServerStateTask(ISynchronizeServerOffsetTask offsetTask, ISynchronizeServerEventsTask eventsTask) : ISynchronizeServerStateTask
{
    /// <inheritdoc />
    public bool EventsIgnored => _eventsTask.EventsIgnored;

    /// <inheritdoc />
    public bool EventsPulled => _eventsTask.EventsPulled;

    /// <inheritdoc />
    public bool LocalOffsetChanged => _offsetTask.LocalOffsetChanged;

    /// <summary>
    /// The Events* flags read straight from the subtask, so they reflect its last run. They are not
    /// reset when the offset step fails first.
    /// </summary>
    private readonly ISynchronizeServerEventsTask _eventsTask = eventsTask;

    /// <summary>
    /// The offset step runs first. If it fails, the result is GeneralError with a null summary, and
    /// the events step does not run.
    /// </summary>
    private readonly ISynchronizeServerOffsetTask _offsetTask = offsetTask;

    /// <inheritdoc />
    public async Task<(SynchronizationStatus Status, EventSummary? SiteSummary)> ExecuteAsync(CancellationToken cancellationToken, Action<int, int, bool>? onPullProgress = null)
    {
        //synchronize offset
        if (!await _offsetTask.ExecuteAsync(cancellationToken))
            return (SynchronizationStatus.GeneralError, null);

        //synchronize events
        return await _eventsTask.ExecuteAsync(cancellationToken, onPullProgress);
    }
}
