using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Dorroza.Data.Site;
using Dorroza.Prediction.Items;
using Dorroza.Prediction.Site;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Prediction.Peering
{
    /// <summary>
    /// Registers message routes for item-related requests using the specified route mapper.
    /// </summary>
    /// <param name="serviceProvider">The service provider used to resolve dependencies for route handling.</param>
    internal class ItemsRouteRegistrar(IServiceProvider serviceProvider) : IRouteRegistrar
    {
        /// <summary>
        /// Configures the supplied route mapper to handle item-related requests using the provided service dependencies.
        /// </summary>
        /// <param name="mapper">The route mapper used to register and map item service endpoints. Cannot be null.</param>
        public void Register(IRouteMapper mapper)
        {
            // Resolved once when routes are registered, so every "items" request uses this single
            // service instance.
            var service = _serviceProvider.GetRequiredService<IItemService>();

            // The route name "items" and its request and reply types must stay in step with
            // ItemsServiceClient on the calling device.
            mapper.Map<PagedRequest, RecordsWithTime<Item>>("items", service.GetItems);
        }

        private readonly IServiceProvider _serviceProvider = serviceProvider;
    }
}
