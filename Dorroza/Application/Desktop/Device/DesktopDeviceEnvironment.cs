/*
 * Desktop device environment that always reports the process as not being the device owner.
 */
using Dorroza.Devices;

namespace Dorroza.Application.Desktop.Device;

internal class DesktopDeviceEnvironment : IDeviceEnvironment
{
    public bool IsDeviceOwner()
    {
        return false;
    }
}
