/*
 * Assembles the generic host for the Windows app. The constructor checks the app settings file and
 * queues the core service registrations, and callers can queue more through ConfigureServices.
 * Build then creates the host once, resolves the WindowsDeviceApplication and hands it the host.
 * Registration delegates run during Build, in the order they were queued.
 */
using Dorroza.Application.Desktop;
using Microsoft.AspNetCore.Components.WebView.Wpf;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Interop;

namespace Dorroza.Application.Windows
{
    public class WindowsDeviceApplicationBuilder
    {
        private bool _appBuilt;
        private readonly string[] _commandLineArgs;
        private readonly bool _enableRestart;
        private readonly IHostBuilder _hostBuilder; 

        internal WindowsDeviceApplicationBuilder(string[] commandLineArgs, bool enableRestart = true)
        {
            _commandLineArgs = commandLineArgs;
            _enableRestart = enableRestart;
            // Runs before the host builder is created or any registration is queued.
            AppSettingsFileValidator.Validate();
            _hostBuilder = Host.CreateDefaultBuilder();
            // Core registrations are queued first, so delegates added later through
            // ConfigureServices run after them and can override single-service registrations.
            RegisterServices();
        }

        public WindowsDeviceApplication Build()
        {
            // A second call throws; the flag is set before building, so it stays set even if
            // building fails.
            if (_appBuilt)
            {
                throw new InvalidOperationException("Build can only be called once.");
            }
            _appBuilt = true;
            var host = _hostBuilder.Build();
            var config = host.Services.GetService<IConfiguration>();
            // The cast holds because the core registration maps IDeviceApplication to
            // WindowsDeviceApplication, unless a later ConfigureServices delegate replaced it.
            var app = (WindowsDeviceApplication)host.Services.GetRequiredService<IDeviceApplication>();
            app.Host = host;
            ApplicationContext.ServiceProvider = host.Services;
            return app;
        }

        public WindowsDeviceApplicationBuilder ConfigureServices(Action<HostBuilderContext, IServiceCollection> configureDelegate)
        {
            _hostBuilder.ConfigureServices((context, services) => configureDelegate(context, services));
            return this;
        }

        private void RegisterServices()
        {
            _hostBuilder.ConfigureServices((context, services) =>
            {
                // Configuration is built from the command-line arguments inside the delegate, so
                // loading happens during Build, not in the constructor.
                var configuration = ConfigurationLoader.LoadConfiguration(_commandLineArgs);
                services.AddSingleton<IConfiguration>(configuration);
                ApplicationContext.Configuration = configuration;

                services.AddDesktopApplication(_enableRestart);
                services.AddSingleton<IDeviceApplication>(i => new WindowsDeviceApplication(i));
                services.AddSingleton<IApplicationDispatcher, WindowsApplicationDispatcherAdapter>();

                // Register our BlazorWebView services
                services.AddWpfBlazorWebView();
                // A missing Window section yields null, and the null-conditional check treats that
                // the same as DevTools being off.
                var windowConfiguration = configuration.GetSection("Window").Get<WindowConfiguration>();
                if (windowConfiguration?.DevTools == true)
                {
                    services.AddBlazorWebViewDeveloperTools();
                }

                // Singleton, so ExitCore resolves the same window instance that Run showed.
                services.AddSingleton<MainWindow>();
            });
        }
    }
}
