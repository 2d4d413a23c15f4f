/*
 * Registers the archiver and verifier as scoped services; Repository resolves the verifier from
 * its service provider during initialization.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Persistence;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddDatabase(this IServiceCollection services)
    {
        services.AddScoped<IDatabaseArchiver, DatabaseArchiver>();
        services.AddScoped<IDatabaseVerifier, DatabaseVerifier>();

        return services;
    }
}
