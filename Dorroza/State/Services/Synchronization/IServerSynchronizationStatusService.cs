/*
 * Contract holding a settable server-synchronized flag and a parameterless Synchronized event.
 */
#nullable enable
namespace Dorroza.State.Services.Synchronization;

internal interface IServerSynchronizationStatusService
{
    bool IsSynchronized { get; set; }

    event Action Synchronized;
}
