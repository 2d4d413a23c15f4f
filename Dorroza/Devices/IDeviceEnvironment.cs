namespace Dorroza.Devices;

/// <summary>
/// The environment the device runs the application in.
/// </summary>
public interface IDeviceEnvironment
{
    /// <summary>
    /// Gets whether the application owns the device.
    /// </summary>
    bool IsDeviceOwner();
}
