/*
 * Stages of a state load, matching IStateLoader's stage events by name.
 */
namespace Dorroza.State.Services.Initialization;

public enum StateLoaderStep
{
    EventsLoaded,
    LoadingEvents,
    StartingSynchronization,
    WaitingForLeader
}
