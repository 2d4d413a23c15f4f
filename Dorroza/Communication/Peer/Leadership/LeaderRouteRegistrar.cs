/*
 * Exposes leadership over peer routes: "leader.get" returns the current leader device, and
 * "leader.set" passes the requested leader together with the sending device. The service is
 * resolved once, when routes are registered.
 */
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Communication.Peer.Leadership;

internal class LeaderRouteRegistrar(IServiceProvider serviceProvider) : IRouteRegistrar
{
    private readonly IServiceProvider _serviceProvider = serviceProvider;

    public void Register(IRouteMapper mapper)
    {
        var leaderService = _serviceProvider.GetRequiredService<ILeaderServiceInternal>();
        mapper.Map("leader.get", () => leaderService.LeaderDevice);
        mapper.Map("leader.set", (int leader, IMessageSource source) =>
        {
            leaderService.SetLeader(leader, source.Device);
        });
    }
}
