using Dorroza.Persistence.System;

namespace Dorroza.Devices.Synchronization;

/// <summary>
/// Synchronizes device registrations.
/// </summary>
internal interface IRegistrationSynchronizer
{
    #region Methods

    /// <summary>
    /// Retrieves registration records from the lobby management system and synchronizes to the database.
    /// </summary>
    /// <param name="registrations">The set of registrations.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/> yielding a <see cref="List{T}"/> of the device numbers to be deleted.</returns>
    Task<List<int>> SynchronizeAsync(Dictionary<int, DeviceRegistration> registrations, CancellationToken cancellationToken);

    #endregion Methods
}
