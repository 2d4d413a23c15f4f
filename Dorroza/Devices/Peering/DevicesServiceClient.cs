/*
 * Asks a peer device for its device list over the "devices.get" route, optionally limited to
 * records updated since a given time, and returns the reply body. IPeerService is resolved from
 * the service provider on each call rather than injected. The reply's own time is passed through
 * unchanged for the caller to store.
 */
using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Peering;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Threading;
using System.Threading.Tasks;
using ServerDevice = Dorroza.Authentication.Site.Device;

namespace Dorroza.Devices.Peering;

internal class DevicesServiceClient : IDevicesServiceClient
{
    private readonly IServiceProvider _serviceProvider;

    public DevicesServiceClient(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public async Task<RecordsWithTime<ServerDevice>> GetDevicesAsync(int device, DateTimeOffset? updatedSince, CancellationToken cancellationToken)
    {
        var peerService = _serviceProvider.GetRequiredService<IPeerService>();
        var response = await peerService.SendMessageAsync<DateTimeOffset?, RecordsWithTime<ServerDevice>>(device, "devices.get", updatedSince, true, cancellationToken);
        return response.Reply;
    }
}
