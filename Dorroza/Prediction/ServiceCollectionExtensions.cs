/*
 * Registers the prediction module in the dependency-injection container, with every service as a
 * singleton. The internal prediction service is built once and exposed again as IPredictionService
 * and IPurgeTarget through factory lambdas, so all three resolve to one instance. The server and
 * peering clients share interface names, so each of those registrations is namespace-qualified.
 */
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Dorroza.Data;
using Dorroza.Prediction.Durations;
using Dorroza.Prediction.Items;
using Dorroza.Prediction.Peering;
using Dorroza.Prediction.Persistence;
using Dorroza.Prediction.Server;
using Dorroza.Upgrade;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Prediction
{
    /// <summary>
    /// Provides extension methods for registering prediction services with a <see cref="IServiceCollection"/>.
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        #region Methods

        /// <summary>
        /// Adds prediction services to the specified <see cref="IServiceCollection"/>.
        /// </summary>
        /// <param name="services">The service collection to add prediction services to.</param>
        /// <returns>The service collection with prediction services registered.</returns>
        public static IServiceCollection AddPrediction(this IServiceCollection services)
        {
            services.AddSingleton<IPredictionServiceInternal, PredictionService>();
            // Forwarding through GetRequiredService, rather than registering PredictionService a
            // second time, keeps a single instance and its state.
            services.AddSingleton<IPredictionService>(i => i.GetRequiredService<IPredictionServiceInternal>());
            services.AddSingleton<IRefreshTarget, PredictionRefreshTarget>();
            services.AddSingleton<IDataPager, DataPager>();

            services.AddSingleton<IPredictionRepository, PredictionRepository>();
            // A singleton factory lets the singleton repository create a new context on demand
            // instead of depending on a scoped one.
            services.AddDbContextFactory<PredictionDbContext>(lifetime: ServiceLifetime.Singleton);

            services.AddSingleton<Server.IDurationsServiceClient, Server.DurationsServiceClient>();
            services.AddSingleton<Server.IItemsServiceClient, Server.ItemsServiceClient>();

            // Both registrars are added under IRouteRegistrar, so resolving
            // IEnumerable<IRouteRegistrar> yields both.
            services.AddSingleton<IRouteRegistrar, DurationsRouteRegistrar>();
            services.AddSingleton<IRouteRegistrar, ItemsRouteRegistrar>();

            services.AddSingleton<Peering.IItemsServiceClient, Peering.ItemsServiceClient>();
            services.AddSingleton<Peering.IDurationsServiceClient, Peering.DurationsServiceClient>();

            services.AddSingleton<Durations.IDurationService, Durations.DurationService>();
            services.AddSingleton<IRemoteDurationProvider, RemoteDurationProvider>();

            services.AddSingleton<Items.IItemService, Items.ItemService>();
            services.AddSingleton<IRemoteItemProvider, RemoteItemProvider>();

            services.AddSingleton<IPurgeTarget>(i => i.GetRequiredService<IPredictionServiceInternal>());

            // This single instance links the reset target, which sets the flag, with the refresh
            // target, which reads it.
            services.AddSingleton<UpgradeDataResetState>();
            services.AddSingleton<IUpgradeDataResetTarget, PredictionDataResetTarget>();

            return services;
        }

        #endregion
    }
}
