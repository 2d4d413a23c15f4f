/*
 * Builds the shell's service container and the application around it. ConfigureServices sets up
 * peer communication on two fixed ports and binds device settings from the "Device" configuration
 * section. It adds labor, ordering, production and translation services, one named HttpClient per
 * "Services" entry, the shell services and button handlers, MudBlazor, and the user-level
 * services. CreateApplication then wraps the finished provider in a ShellApplication.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using MudBlazor.Services;
using Dorroza.Application;
using Dorroza.Communication.Peer;
using Dorroza.Communication.Server.Authorization;
using Dorroza.Shell.ButtonFunctions.Handlers.Helpers;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using Dorroza.Shell.ButtonFunctions;
using Dorroza.Shell.Models.Configurations;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.Mqtt;
using Dorroza.Shell.Services.Printing;
using Dorroza.Shell.Services.Scanner;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Services.Theme;
using Dorroza.Shell.Services;
using Dorroza.Shell.Services.UI;
using Dorroza.Shell.Services.Views;
using Dorroza.Shell.Services.Wait;
using Newtonsoft.Json;
using System.Reflection;
using Dorroza.Shell.Scripting;
using Dorroza.Shell.Services.CashDrawer;
using Dorroza.Ordering;
using Dorroza.Ordering.Settings;
using Dorroza.Production;
using Dorroza.Production.Services;
using Dorroza.State;
using Dorroza.Ordering.State;
using Dorroza.Production.State;
using Dorroza.Labor.Services;
using Dorroza.Ordering.Services;
using Dorroza.Ordering.Site;
using Dorroza.Shell.Services.Modifier;
using Dorroza.Production.OrderingBridge;
using Dorroza.Ordering.UserServices;
using Dorroza.Ordering.User;
using Dorroza.Labor.UserServices;
using Dorroza.Labor.User;

namespace Dorroza.Shell;

internal class ShellApplicationBuilder : DeviceApplicationBuilder
{
    /// <summary>
    /// The discovery port and the request port are fixed. RequestPort serves both as the hosting
    /// port and as the peering request port.
    /// </summary>
    private const int DiscoveryPort = 22222;
    private const int RequestPort = 22244;

    internal ShellApplicationBuilder( string[] args ) : base( args )
    {
    }

    protected override void ConfigureServices( IServiceCollection services, IConfiguration configuration )
    {
        // Peer Communication

        // Configure the peering for the Dorroza network.

        services.AddSingleton( i =>
        {
            // The factory runs on first resolve, after the provider is built, so the options bound
            // further down are already in effect even though that call comes later.
            var deviceOptions = i.GetRequiredService<IOptions<DeviceConfiguration>>();
            var deviceConfig = deviceOptions.Value;
            var version = Assembly.GetEntryAssembly().GetName().Version;

            return new PeerCommunicationSettings
            {
                // Server settings for the device host.

                Hosting = new()
                {
                    Port = RequestPort
                },

                // Peering settings for the device host.

                Peering = new()
                {
                    DiscoveryPort = DiscoveryPort,
                    RequestPort = RequestPort
                }
            };
        } );

        // Settings

        services.AddSingleton<IDeviceHostConfigProperties>( i => i.GetRequiredService<IOptions<DeviceConfiguration>>().Value );
        // Registered as a plain type, so one instance is created and shared for the provider's
        // lifetime.
        services.AddSingleton<IDeviceHostRuntimeProperties, DeviceHostRuntimeProperties>();

        // Binds the "Device" section to DeviceConfiguration. Both the peering factory and the
        // IDeviceHostConfigProperties registration read this bound value.
        services.Configure<DeviceConfiguration>( configuration.GetSection( "Device" ) );

        // Labor Services
        services.AddLaborServices();
        // Ordering Site Services
        services.AddOrderingServices();
        // Production Site Services
        services.AddProductionServices();

        // Added after the ordering and production services that it connects.
        services.AddOrderingToProductionTranslation();

        // Remote Ordering Services

        foreach ( var pair in configuration.GetSection( "Services" ).GetChildren() )
        {
            // This method also controls the lifetime (Transient) of these;
            var client = services.AddHttpClient( pair.Key, i => i.BaseAddress = new Uri( pair.Value ) );

            // Every "Services" entry gets a client named by its key, with its value as the base
            // address. All except "Authentication" and "Registration" also pass requests through
            // AuthorizationMessageHandler, so a key such as "Orders" gets the handler while
            // "Authentication" does not. The handler type must be resolvable from the container
            // when a client is created.
            if ( pair.Key != "Authentication" && pair.Key != "Registration" )
            {
                client.AddHttpMessageHandler<AuthorizationMessageHandler>();
            }
        }

        // Button pressed handling
        services.AddShellServices();
        // Shell services are added before the handlers that consume them, but resolution is lazy,
        // so the order of these two calls does not affect construction.
        services.AddButtonFunctionHandlers();

        // Registers MudBlazor's component services for the UI.
        services.AddMudServices();
        services.AddUserLaborServices();
        services.AddUserOrderingServices();
    }

    /// <summary>
    /// Called by the base builder with the finished provider. The application keeps that provider
    /// for its lifetime.
    /// </summary>
    protected override ShellApplication CreateApplication( IServiceProvider serviceProvider )
    {
        return new ShellApplication( serviceProvider );
    }
}
