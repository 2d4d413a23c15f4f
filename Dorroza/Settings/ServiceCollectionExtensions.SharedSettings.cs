/*
 * Registers one serializer instance for the whole container; IJsonSerializer must also be
 * registered so it can resolve.
 */
using Dorroza.Settings.Integrations.System;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Settings;


public static partial class ServiceCollectionExtensions
{
    public static IServiceCollection AddSharedSettings(this IServiceCollection services)
    {
        services.AddSingleton<ISystemApplicationSettingsSerializer, SystemApplicationSettingsSerializer>();

        return services;
    }
}
