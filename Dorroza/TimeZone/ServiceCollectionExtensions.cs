/*
 * Registers the provider and translator as singletons; the provider takes the translator in its
 * constructor, so both are needed.
 */
using Microsoft.Extensions.DependencyInjection;
using NodaTime;

namespace Dorroza.TimeZone;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddTimeZoneServices(this IServiceCollection services)
    {
        services.AddSingleton<ITimeZoneProvider, TimeZoneProvider>();
        services.AddSingleton<ITimeZoneTranslator, TimeZoneTranslator>();

        return services;
    }
}
