/*
 * Device host settings: a server base address, the device number and a site identifier.
 */
using Dorroza.Application;

namespace Dorroza.Shell.Configuration;

internal class DeviceConfiguration : IDeviceHostConfigProperties
{
    public string Server { get; set; } = "https://device-services.example";

    public int Number { get; set; }

    public Guid Site { get; set; }
}
