/*
 * Adds a group of routes to the mapper it is given.
 */
namespace Dorroza.Communication.Api.Routing
{
    public interface IRouteRegistrar
    {
        void Register(IRouteMapper mapper);
    }
}
