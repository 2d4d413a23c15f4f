/*
 * Internal state loader whose four stage events match the StateLoaderStep values, plus one event
 * for status changes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.State.Services;

internal interface IStateLoader
{
    event Action EventsLoaded;
    event Action LoadingEvents;
    event Action StartingSynchronization;
    event Action<StateInitializationStatus> StatusChanged;
    event Action WaitingForLeader;

    Task LoadAsync(CancellationToken cancellationToken);
}
