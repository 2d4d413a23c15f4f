/*
 * Registers the fulfillment services. The actionable orders service is created once per scope,
 * while the current station and the orders provider are singletons shared across every scope.
 */
namespace Dorroza.Shell.Stations.Fulfillment;

using Dorroza.Shell.Services;
using Dorroza.Shell.Stations.Fulfillment.Providers;
using Dorroza.Shell.Stations.Fulfillment.Services;
using Dorroza.State.Services;
using Microsoft.Extensions.DependencyInjection;
using Dorroza.State;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddFulfillmentServices(this IServiceCollection services)
    {
        services.AddScoped<IActionableQueueItemsService<IFulfillmentOrder>, ActionableFulfillmentOrdersService>();

        services.AddSingleton<ICurrentFulfillmentStation, CurrentFulfillmentStation>();
        services.AddSingleton<IFulfillmentOrdersProvider, FulfillmentOrdersProvider>();

        return services;
    }
}
