/*
 * Registers the "state" route, which answers a peer with this device's current event processor
 * version and its offset.
 */
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Dorroza.State.Eventing;
using Dorroza.State.Services.Offset;
using Microsoft.Extensions.DependencyInjection;


namespace Dorroza.State.Services.Peering;

internal class StateRouteRegistrar : IRouteRegistrar
{
    private readonly IServiceProvider _serviceProvider;

    public StateRouteRegistrar(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public void Register(IRouteMapper mapper)
    {
        var offsetService = _serviceProvider.GetRequiredService<IOffsetServiceInternal>();
        var eventProcessor = _serviceProvider.GetRequiredService<IEventProcessor>();

        mapper.Map<DeviceState>("state", () =>
            new DeviceState(eventProcessor.CurrentVersion, offsetService.OffsetInternal));
    }
}
