/*
 * Maps a device number to its id through a dictionary that is built on the first Resolve call from
 * the device service's device list at that moment.
 */
using Dorroza.State.Eventing;

namespace Dorroza.Communication.Peer.Devices;

internal class DeviceNumberToIdResolver : IDeviceNumberToIdResolver
{
    private readonly IDeviceService _deviceService;
    private bool _initialized;
    private readonly Dictionary<byte, Guid> _lookup = new();

    public DeviceNumberToIdResolver(IDeviceService deviceService)
    {
        _deviceService = deviceService;
    }

    public Guid Resolve(byte number)
    {
        EnsureInitialized();
        // A number missing from that snapshot makes the indexer throw KeyNotFoundException.
        // Devices that the service adds later never enter the map.
        return _lookup[number];
    }

    private void EnsureInitialized()
    {
        if (!_initialized)
        {
            foreach (var device in _deviceService.GetDevices())
            {
                _lookup.Add(device.Number, device.Id);
            }
            _initialized = true;
        }
    }
}
