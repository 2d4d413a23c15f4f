/*
 * Stages of synchronizing state with the leader or server, plus completion.
 */
namespace Dorroza.State.Services.Initialization;

public enum SynchronizationStep
{
    Complete,
    SynchronizingWithLeader,
    SynchronizingWithServer,
    WaitingForLeader
}
