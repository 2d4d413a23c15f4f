/*
 * Registers the expo station's modifier, current-station and orders providers as singletons, and
 * its actionable-orders queue service as transient, on a dependency injection collection.
 */
using Dorroza.Shell.Services;
using Dorroza.Shell.Stations.Expo.Providers;
using Dorroza.Shell.Stations.Expo.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Shell.Stations.Expo;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddExpoServices(this IServiceCollection services)
    {
        services.AddSingleton<IExpoItemModifierProvider, ExpoItemModifierProvider>();
        services.AddTransient<IActionableQueueItemsService<State.IExpoOrder>, ActionableExpoOrdersService>();
        services.AddSingleton<ICurrentExpoStation, CurrentExpoStation>();
        services.AddSingleton<IExpoOrdersProvider, ExpoOrdersProvider>();

        // Returns the same collection so registration calls can be chained.
        return services;
    }
}
