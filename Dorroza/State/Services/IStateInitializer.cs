/*
 * Public entry for starting and stopping state, with events reporting database initialization,
 * loader steps, status, synchronization steps and event-pull progress.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Dorroza.State.Services.Initialization;

namespace Dorroza.State.Services;

public interface IStateInitializer
{
    event Action InitializingDatabase;
    event Action<StateLoaderStep> LoaderStepChanged;
    event Action<StateInitializationStatus> StatusChanged;
    event Action<SynchronizationStep, bool> SynchronizationStepChanged;
    event Action<int, int, bool> PullingEvents;

    Task InitializeAsync(CancellationToken cancellationToken);
    Task TerminateAsync();
}
