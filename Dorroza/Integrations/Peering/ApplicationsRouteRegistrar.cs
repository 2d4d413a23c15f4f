/*
 * Publishes GetApplications on the peer route "applications", so a peer sending record ids with
 * update times gets back site Application objects.
 */
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Dorroza.Data;
using Dorroza.Integrations.Site;
using Dorroza.Logging;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Integrations.Peering;

using Application = Dorroza.Integrations.Site.Application;

internal class ApplicationsRouteRegistrar : IRouteRegistrar
{
    private readonly IServiceProvider _serviceProvider;

    public ApplicationsRouteRegistrar(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public void Register(IRouteMapper mapper)
    {
        // The service is resolved when Register runs, not in the constructor.
        var service = _serviceProvider.GetRequiredService<IApplicationServiceInternal>();
        mapper.Map<RecordIdAndUpdated[], Application[]>("applications", service.GetApplications);
    }
}
