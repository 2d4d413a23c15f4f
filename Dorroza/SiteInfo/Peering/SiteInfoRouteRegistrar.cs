using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Dorroza.SiteInfo.Peering;

/// <summary>
/// Registers routes for the site info API.
/// </summary>
/// <param name="serviceProvider">Service provider to acquire dependencies.</param>
internal class SiteInfoRouteRegistrar(IServiceProvider serviceProvider) : IRouteRegistrar
{
    /// <summary>
    /// Register routes with a route mapper.
    /// </summary>
    /// <param name="mapper">Route mapper.</param>
    public void Register(IRouteMapper mapper)
    {
        // Resolved once at registration; the mapped route keeps using this same singleton.
        var siteInfoService = serviceProvider.GetRequiredService<ISiteInfoServiceInternal>();

        // The route name must match the string the peering client sends.
        mapper.Map("siteinfo", c => { return siteInfoService.GetSiteInfoAsync(c); });
    }
}
