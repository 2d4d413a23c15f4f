/*
 * Loads stored events and then starts synchronization, reducing the outcome to one
 * StateInitializationStatus reported through StatusChanged. LoadAsync raises its step events
 * synchronously as it goes. A load error ends it with LoadFailure, while unsupported events are
 * handled by waiting for a leader and, on the leader, advancing the offset. Synchronization
 * statuses are mapped onto initialization statuses, and Success is assumed if synchronization has
 * reported nothing by the time StartAsync returns.
 */
using Dorroza.Communication.Peer.Leadership;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Services.Offset;
using Dorroza.State.Services.Synchronization;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services;

internal class StateLoader(IEventService eventService, ISynchronizationService synchronizationService, IOffsetServiceInternal offsetService, ILeaderService leaderService, ITimeProvider timeProvider, ILogger<StateLoader> logger) : IStateLoader
{
    public event Action? EventsLoaded;

    public event Action? LoadingEvents;

    public event Action? StartingSynchronization;

    public event Action<StateInitializationStatus>? StatusChanged;

    public event Action? WaitingForLeader;

    public async Task LoadAsync(CancellationToken cancellationToken)
    {
        LoadingEvents?.Invoke();

        var result = await eventService.LoadEventsAsync(cancellationToken);

        if (result == EventLoadResult.Error)
        {
            SetStatus(StateInitializationStatus.LoadFailure);
            return;
        }
        else if (result == EventLoadResult.Unsupported)
        {
            await OnUnsupportedEventsAsync(cancellationToken);
        }

        EventsLoaded?.Invoke();

        // Attached before StartAsync, so statuses reported while synchronization starts are not
        // lost.
        synchronizationService.StatusChanged += SynchronizationService_StatusChanged;

        StartingSynchronization?.Invoke();

        await synchronizationService.StartAsync(cancellationToken);

        // Applies only when synchronization raised no status during start. For example, a
        // StateError reported during StartAsync leaves SynchronizationStateFailure in place
        // instead of being overwritten with Success.
        if (_status == null)
        {
            SetStatus(StateInitializationStatus.Success);
        }
    }

    private StateInitializationStatus? _status;

    /// <summary>
    /// Repeated identical statuses are dropped, so listeners see only changes.
    /// </summary>
    private void SetStatus(StateInitializationStatus status)
    {
        if (status != _status)
        {
            _status = status;
            StatusChanged?.Invoke(status);
        }
    }

    private void SynchronizationService_StatusChanged(SynchronizationStatus status)
    {
        StateInitializationStatus newStatus;

        if (status == SynchronizationStatus.Success)
        {
            // Detaches on Success only; after a failure status the handler stays attached, so a
            // later Success can still replace the failure.
            synchronizationService.StatusChanged -= SynchronizationService_StatusChanged;
            newStatus = StateInitializationStatus.Success;
        }
        else if (status == SynchronizationStatus.StateError)
        {
            newStatus = StateInitializationStatus.SynchronizationStateFailure;
        }
        else
        {
            newStatus = StateInitializationStatus.SynchronizationGeneralFailure;
        }

        SetStatus(newStatus);
    }

    private async Task OnUnsupportedEventsAsync(CancellationToken cancellationToken)
    {
        logger.LogWarning("Unsupported state events identified.");

        if (leaderService.LeaderDevice == null)
        {
            logger.LogDebug("Waiting for leader to be established.");

            WaitingForLeader?.Invoke();

            await leaderService.WaitForLeaderAsync(cancellationToken);
        }

        // Only the leader moves the offset to the current local time to skip the unsupported
        // events; a follower just logs.
        if (leaderService.IsLeader.Value)
        {
            logger.LogWarning("Advancing offset to current time to move past unsupported state events.");

            await offsetService.AdvanceOffsetAsync(timeProvider.GetLocalNow(), cancellationToken);
        }
        else
        {
            logger.LogWarning("Unsupported state events identified.  Expecting leader sync to correct.");
        }
    }
}
