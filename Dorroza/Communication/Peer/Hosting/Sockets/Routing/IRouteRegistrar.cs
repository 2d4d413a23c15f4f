/*
 * Contract for a component that registers its routes on a given mapper.
 */
namespace Dorroza.Communication.Peer.Hosting.Sockets.Routing;

public interface IRouteRegistrar
{
    void Register( IRouteMapper mapper );
}
