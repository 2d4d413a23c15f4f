using System.Collections.Concurrent;
using Dorroza.Persistence.System;

namespace Dorroza.Devices.Synchronization;

/// <summary>
/// Synchronizes device configurations.
/// </summary>
internal interface IDeviceSynchronizer
{
    #region Methods

    /// <summary>
    /// Retrieves device records from the lobby management system and synchronizes to the database.
    /// </summary>
    /// <param name="devices">The set of <see cref="Device"/>.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/> yielding a <see cref="List{T}"/> of <see cref="DeviceChange"/>.</returns>
    Task<List<DeviceChange>> SynchronizeAsync(ConcurrentDictionary<int, Persistence.System.Device> devices, CancellationToken cancellationToken);

    #endregion Methods
}
