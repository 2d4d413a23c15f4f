using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Dorroza.Data.Site;
using Dorroza.Prediction.Durations;
using Dorroza.Prediction.Site;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Prediction.Peering
{
    /// <summary>
    /// Registers message routes for duration-related requests using the specified route mapper.
    /// </summary>
    /// <param name="serviceProvider">The service provider used to resolve dependencies for route handling.</param>
    internal class DurationsRouteRegistrar(IServiceProvider serviceProvider) : IRouteRegistrar
    {
        /// <summary>
        /// Configures the supplied route mapper to handle duration-related requests using the provided service dependencies.
        /// </summary>
        /// <param name="mapper">The route mapper used to register and map duration service endpoints. Cannot be null.</param>
        public void Register(IRouteMapper mapper)
        {
            // The service is resolved once at registration, so the same instance answers every
            // "durations" request.
            var service = _serviceProvider.GetRequiredService<IDurationService>();

            // The route name "durations" must match the name DurationsServiceClient sends, and the
            // request and reply types must match on both sides.
            mapper.Map<PagedRequest, RecordsWithTime<Duration>>("durations", service.GetDurations);
        }

        private readonly IServiceProvider _serviceProvider = serviceProvider;
    }
}
