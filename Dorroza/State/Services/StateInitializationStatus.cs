/*
 * Outcome of state initialization: success, load failure, or synchronization failures.
 */
namespace Dorroza.State.Services;

public enum StateInitializationStatus
{
    Success,
    LoadFailure,
    SynchronizationGeneralFailure,
    SynchronizationStateFailure,
}
