/*
 * Synchronization outcomes: success, a general error, or a state error.
 */
#nullable enable
namespace Dorroza.State.Services.Synchronization;

internal enum SynchronizationStatus
{
    Success,

    GeneralError,

    StateError
}
