/*
 * Registers the Overwatch items provider factory as one shared singleton and the orders provider
 * once per scope. It returns the same collection so calls can be chained.
 */
using Dorroza.Shell.Stations.Overwatch.Providers;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Shell.Stations.Overwatch;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddOverwatchServices(this IServiceCollection services)
    {
        services.AddSingleton<IOverwatchItemsProviderFactory, OverwatchItemsProviderFactory>();
        services.AddScoped<IOverwatchOrdersProvider, OverwatchOrdersProvider>();


        return services;
    }
}
