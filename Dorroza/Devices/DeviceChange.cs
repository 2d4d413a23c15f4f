/*
 * Immutable record of one change: its kind and the device integer it applies to.
 */
namespace Dorroza.Devices;

public class DeviceChange
{
    public DeviceChange(DeviceChangeType type, int device)
    {
        _device=device;
        _type=type;
    }

    public int Device => _device;

    public DeviceChangeType Type => _type;

    private readonly int _device;
    private readonly DeviceChangeType _type;
}
