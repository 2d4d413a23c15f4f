using Dorroza.State.Services;
using Dorroza.State.Services.Initialization;

namespace Dorroza.Application.Initialization.Progress;

/// <summary>
/// Turns the steps the state initializer reports into progress within the state phase.
/// </summary>
internal class StateInitializationProgressCoordinator
{
    public StateInitializationProgressCoordinator(IStateInitializer stateInitializer)
    {
        stateInitializer.InitializingDatabase += () => Report(0, Resources.InitializingDatabase);
        stateInitializer.LoaderStepChanged += step =>
        {
            switch (step)
            {
                case StateLoaderStep.LoadingEvents:
                    Report(10, Resources.LoadingEvents);
                    break;
                case StateLoaderStep.EventsLoaded:
                    Report(30, Resources.LoadingState);
                    break;
                case StateLoaderStep.StartingSynchronization:
                    Report(40, Resources.StartingSynchronization);
                    break;
                case StateLoaderStep.WaitingForLeader:
                    Report(40, Resources.WaitingForLeader);
                    break;
            }
        };
        stateInitializer.SynchronizationStepChanged += (step, _) =>
        {
            switch (step)
            {
                case SynchronizationStep.SynchronizingWithLeader or SynchronizationStep.SynchronizingWithServer:
                    Report(50, Resources.Synchronizing);
                    break;
                case SynchronizationStep.WaitingForLeader:
                    Report(50, Resources.WaitingForLeader);
                    break;
                case SynchronizationStep.Complete:
                    Report(99, Resources.SynchronizationComplete);
                    break;
            }
        };
        // Pulling fills the rest of the phase, from 50 to 99.
        stateInitializer.PullingEvents += (pulled, total, isFromServer) =>
            Report(50 + (total > 0 ? 49 * pulled / total : 0),
                $"{(isFromServer ? Resources.PullingEventsFromServer : Resources.PullingEventsFromLeader)} ({pulled}/{total})");
    }

    /// <summary>
    /// Raised with the percent of the state phase and a message describing the step.
    /// </summary>
    public event Action<int, string>? ProgressChanged;

    private void Report(int percent, string message) => ProgressChanged?.Invoke(percent, message);
}
