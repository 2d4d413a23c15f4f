using System.Collections.Concurrent;
using Dorroza.Data;
using Dorroza.Persistence.System;

namespace Dorroza.Devices.Synchronization;

/// <summary>
/// Provides services for synchronizing device data.
/// </summary>
internal interface IDeviceDataSynchronizer : IRefreshTarget
{
    #region Events

    /// <summary>
    /// Raised when the device data changes are reconciled.
    /// </summary>
    event EventHandler<DeviceChange> DeviceChanged;

    #endregion Events

    #region Methods

    /// <summary>
    /// Initializes the synchronizer.
    /// </summary>
    /// <param name="hostDevice">The host device number.</param>
    /// <param name="devices">The set of <see cref="Device"/>.</param>
    /// <param name="registrations">The set of registrations by device number.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/>.</returns>
    Task InitializeAsync(int hostDevice, ConcurrentDictionary<int, Persistence.System.Device> devices, Dictionary<int, DeviceRegistration> registrations, CancellationToken cancellationToken);

    /// <summary>
    /// Notifies the synchronizer that the devices have changed.
    /// </summary>
    void OnDevicesChanged();

    /// <summary>
    /// Notifies the synchronizer that the device registrations have changed.
    /// </summary>
    void OnDeviceRegistrationsChanged();

    #endregion Methods
}
