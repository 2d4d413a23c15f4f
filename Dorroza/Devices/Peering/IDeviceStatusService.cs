namespace Dorroza.Devices.Peering;

/// <summary>
/// Provides services for tracking device statuses.
/// </summary>
public interface IDeviceStatusService
{
    #region Events

    /// <summary>
    /// Raised when the statuses for the devices have changed.
    /// </summary>
    event EventHandler DeviceStatusesChanged;

    /// <summary>
    /// Raised when the host device status has changed.
    /// </summary>
    event EventHandler HostDeviceStatusChanged;

    #endregion Events

    #region Methods

    /// <summary>
    /// Retrieves the <see cref="DeviceStatus"/> for connected devices in lobby management system.
    /// </summary>
    /// <returns>A <see cref="List{T}"/> of <see cref="DeviceStatus"/> representing the connected devices.</returns>
    List<DeviceStatus> GetDeviceStatuses();

    /// <summary>
    /// Retrieves the <see cref="DeviceStatus"/> for the host device.
    /// </summary>
    /// <returns>A <see cref="DeviceStatus"/> representing the current device.</returns>
    DeviceStatus GetHostDeviceStatus();

    /// <summary>
    /// Initializes the service.
    /// </summary>
    void Initialize();

    /// <summary>
    /// Terminates the service.
    /// </summary>
    void Terminate();

    #endregion Methods
}
