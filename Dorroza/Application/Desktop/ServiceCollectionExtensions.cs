/*
 * Registers the desktop implementations of the application's platform services as singletons, so
 * each one resolves to a single shared instance per container. The enableRestart flag is stored in
 * a DesktopRestarterConfig, which the restarter checks on every restart request. Passing false
 * makes restarts log a warning and do nothing.
 */
using Dorroza.Application.Desktop.Device;
using Dorroza.Application.Desktop.Diagnostic;
using Dorroza.Application.Desktop.Restart;
using Dorroza.Application.Desktop.Upgrade;
using Dorroza.Application.Diagnostics;
using Dorroza.Application.Restart;
using Dorroza.Communication;
using Dorroza.Devices;
using Dorroza.Diagnostic;
using Dorroza.Upgrade;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Application.Desktop;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddDesktopApplication(this IServiceCollection services, bool enableRestart)
    {
        services.AddSingleton<IApplicationRestarter, DesktopRestarter>();
        services.AddSingleton<IApplicationDirectories, ApplicationDirectories>();
        services.AddSingleton<IBugReportGenerator, DesktopBugReportGenerator>();
        services.AddSingleton<ICommunicationStatus, CommunicationStatus>();
        services.AddSingleton<ICrashReportCollector, DesktopCrashReportCollector>();
        services.AddSingleton<IDeviceEnvironment, DesktopDeviceEnvironment>();
        services.AddSingleton<IKioskMode, KioskMode>();
        services.AddSingleton<IProcessDumpGenerator, DesktopProcessDumpGenerator>();
        services.AddSingleton<ISystemInfo, DesktopSystemInfo>();
        services.AddSingleton<IUpgradeRunner, DesktopUpgradeRunner>();

        // The factory fixes the flag passed in at startup into the single config instance.
        services.AddSingleton(_ => new DesktopRestarterConfig() { EnableRestart = enableRestart });

        return services;
    }
}
