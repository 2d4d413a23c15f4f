/*
 * Registers the device's services as singletons in one dependency injection container, grouped by
 * area: devices, registrations, applications, site info, diagnostics and upgrade reset. Several
 * areas register an internal interface once and then map public interfaces onto it with factories,
 * so each of those interfaces resolves to the same shared instance. Route registrars and refresh
 * targets are added more than once under one interface, so consumers that resolve them as a
 * collection receive all of them. The crash detection flag is the only input, and it reaches the
 * container inside a diagnostic settings object.
 */
using Dorroza.Application;
using Dorroza.Application.Restart;
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Dorroza.Data;
using Dorroza.Device.Services.Refresh;
using Dorroza.Diagnostic;
using Dorroza.Diagnostic.Server;
using Dorroza.Devices;
using Dorroza.Devices.Peering;
using Dorroza.Devices.Server;
using Dorroza.Devices.Synchronization;
using Dorroza.Encryption;
using Dorroza.Integrations;
using Dorroza.Integrations.Peering;
using Dorroza.Integrations.Server;
using Dorroza.SiteInfo;
using Dorroza.SiteInfo.Peering;
using Dorroza.SiteInfo.Server;
using Dorroza.Upgrade;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Device.Services;

/// <summary>
/// Extensions for adding services to dependency injection containers.
/// </summary>
public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Add services to the container.
    /// </summary>
    /// <param name="services">Collection of services.</param>
    /// <param name="crashDetection">Whether to detect crashes.</param>
    /// <returns>Collection of services with additions.</returns>
    public static IServiceCollection AddDeviceServices(this IServiceCollection services, bool crashDetection = true)
    {
        services.AddSingleton<IApplicationRestarterFactory, ApplicationRestarterFactory>();
        services.AddSingleton<IDataPurger, DataPurger>();
        services.AddSingleton<IRefreshMonitor, RefreshMonitor>();
        services.AddSingleton<IHasher, Hasher>();

        // DeviceService is the only concrete registration here; the two factory lines below
        // resolve it again rather than building a new object, so device access and purging act on
        // the same instance.
        services.AddSingleton<IDeviceServiceInternal, DeviceService>();
        services.AddSingleton<IDeviceService>(i => i.GetRequiredService<IDeviceServiceInternal>());
        services.AddSingleton<IPurgeTarget>(i => i.GetRequiredService<IDeviceServiceInternal>());
        services.AddSingleton<IDeviceHostServerProperties, DeviceHostServerProperties>();
        services.AddSingleton<IDeviceValidationProvider, DeviceValidationProvider>();
        services.AddSingleton<IDeviceValidator, DeviceValidator>();
        services.AddSingleton<IDeviceDataSynchronizer, DeviceDataSynchronizer>();
        // The synchronizer also serves as a refresh target; taking it from the container keeps one
        // instance for both roles.
        services.AddSingleton<IRefreshTarget>(i => i.GetRequiredService<IDeviceDataSynchronizer>());
        services.AddSingleton<IDeviceSynchronizer, DeviceSynchronizer>();
        // The server and peering areas define interfaces with identical names, so each
        // registration qualifies them by namespace.
        services.AddSingleton<Devices.Server.IDevicesServiceClient, Devices.Server.DevicesServiceClient>();

        services.AddSingleton<IDeviceStatusService, DeviceStatusService>();
        // Each IRouteRegistrar registration appends rather than replaces: a single-service lookup
        // returns only the last one added (the site info registrar), while a collection lookup
        // returns all four.
        services.AddSingleton<IRouteRegistrar, DevicesRouteRegistrar>();
        services.AddSingleton<Devices.Peering.IDevicesServiceClient, Devices.Peering.DevicesServiceClient>();

        services.AddSingleton<IRegistrationSynchronizer, RegistrationSynchronizer>();
        services.AddSingleton<IRouteRegistrar, RegistrationsRouteRegistrar>();
        services.AddSingleton<IRegistrationsServiceClient, RegistrationsServiceClient>();

        services.AddSingleton<IApplicationServiceInternal, ApplicationService>();
        services.AddSingleton<IApplicationService>(i => i.GetRequiredService<IApplicationServiceInternal>());
        // Unlike the device synchronizer, this refresh target is its own instance, built by the
        // container and separate from the application service.
        services.AddSingleton<IRefreshTarget, ApplicationsRefreshTarget>();
        services.AddSingleton<IRemoteApplicationProvider, RemoteApplicationProvider>();
        services.AddSingleton<Integrations.Server.IApplicationsServiceClient, Integrations.Server.ApplicationsServiceClient>();

        services.AddSingleton<IRouteRegistrar, ApplicationsRouteRegistrar>();
        services.AddSingleton<Integrations.Peering.IApplicationsServiceClient, Integrations.Peering.ApplicationsServiceClient>();

        services.AddSingleton<IApplicationTranslator, ApplicationTranslator>();

        services.AddSingleton<ISiteInfoServiceInternal, SiteInfoService>();
        services.AddSingleton<ISiteInfoService>(i => i.GetRequiredService<ISiteInfoServiceInternal>());
        services.AddSingleton<IRefreshTarget, SiteInfoRefreshTarget>();
        services.AddSingleton<IRemoteSiteInfoProvider, RemoteSiteInfoProvider>();
        services.AddSingleton<SiteInfo.Server.ISiteInfoServiceClient, SiteInfo.Server.SiteInfoServiceClient>();

        services.AddSingleton<IRouteRegistrar, SiteInfoRouteRegistrar>();
        services.AddSingleton<SiteInfo.Peering.ISiteInfoServiceClient, SiteInfo.Peering.SiteInfoServiceClient>();

        // The settings object is created once, here, from the method argument; with the default
        // argument the flag is true.
        services.AddSingleton(new DiagnosticSettings(crashDetection));
        services.AddSingleton<IDiagnosticService, DiagnosticService>();
        services.AddSingleton<IDiagnosticServiceClient, DiagnosticServiceClient>();
        services.AddSingleton<IDiagnosticFileUploader, DiagnosticFileUploader>();
        services.AddSingleton<IProcessDumpCoordinator, ProcessDumpCoordinator>();
        services.AddSingleton<ICrashReportCoordinator, CrashReportCoordinator>();
        services.AddSingleton<IDiagnosticFileGenerator, DiagnosticFileGenerator>();

        // This state class is registered as its own concrete type, so dependents must request the
        // class itself.
        services.AddSingleton<UpgradeDataResetState>();
        services.AddSingleton<IUpgradeDataResetTarget, DeviceDataResetTarget>();
        return services;
    }
}
