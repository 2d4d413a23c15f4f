namespace Dorroza.Shell.Providers;

/// <summary>
/// The site's devices as the device shows them.
/// </summary>
internal interface IDeviceDetailsProvider
{
    List<DeviceDetails> GetDevices();
}
