/*
 * Registers the ingestion service as a singleton, so every resolution shares one instance and its
 * ingestors.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Ingestion;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddIngestion(this IServiceCollection services)
    {
        services.AddSingleton<IIngestionService, IngestionService>();
        return services;
    }
}
