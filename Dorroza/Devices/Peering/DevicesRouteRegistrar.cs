/*
 * Exposes the device list to peers. The "devices.get" route takes an optional updated-since time
 * and replies with RecordsWithTime of devices from the internal device service. The peering
 * DevicesServiceClient sends to this same route name with the same types, so both sides must
 * change together.
 */
using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Hosting.Sockets;
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using System;
using ServerDevice = Dorroza.Authentication.Site.Device;

namespace Dorroza.Devices.Peering;

internal class DevicesRouteRegistrar : IRouteRegistrar
{
    private readonly IDeviceServiceInternal _deviceService;

    public DevicesRouteRegistrar(IDeviceServiceInternal deviceService)
    {
        _deviceService = deviceService;
    }

    public void Register(IRouteMapper mapper)
    {
        mapper.Map<DateTimeOffset?, RecordsWithTime<ServerDevice>>("devices.get", _deviceService.GetDevicesAsync);
    }
}
