using System;
using System.Linq;
using System.Threading.Tasks;
using Dorroza.Application.Initialization;
using Dorroza.Application.Logging;
using Dorroza.Application.Status;
using Dorroza.Communication;
using Dorroza.Settings;
using Dorroza.SiteInfo;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Sentry;

namespace Dorroza.Application;

/// <summary>
/// Encapsulates typical device application behavior.
/// </summary>
public abstract class DeviceApplication : IDeviceApplication
{
    private readonly ILogger<DeviceApplication> _logger;
    private readonly IInitializationService _serviceInitializer;
    private readonly IServiceProvider _serviceProvider;
    private readonly IApplicationStatusManager _statusManager;
    private readonly ISystemInfo _systemInfo;

    /// <summary>
    /// Initializes a new instance of the <see cref="DeviceApplication"/> class with the specified service provider.
    /// </summary>
    /// <param name="serviceProvider">The service provider used to resolve application services.</param>
    protected DeviceApplication(IServiceProvider serviceProvider)
    {
        _logger = serviceProvider.GetRequiredService<ILoggerFactory>().CreateLogger<DeviceApplication>();
        _serviceInitializer = serviceProvider.GetRequiredService<IInitializationService>();
        _serviceProvider = serviceProvider;
        _statusManager = serviceProvider.GetRequiredService<IApplicationStatusManager>();
        _systemInfo = serviceProvider.GetRequiredService<ISystemInfo>();
    }

    /// <summary>
    /// Gets the logger instance for this application.
    /// </summary>
    protected ILogger Logger => _logger;

    /// <summary>
    /// Performs any activities required to exit the application.
    /// </summary>
    public void Exit()
    {
        // Cancel pending startup before ExitCore so initialization work does not carry on while
        // the app exits.
        if (_serviceInitializer.IsInitializing)
            _serviceInitializer.CancelInitialization();
        ExitCore();
    }

    /// <summary>
    /// Initializes all application services, then marks the application as running.
    /// </summary>
    public async Task InitializeAsync()
    {
        // OnInitialized runs only when initialization reports success, so a false result never
        // sets the status to Running.
        if (await _serviceInitializer.InitializeServicesAsync())
            OnInitialized();
    }

    /// <summary>
    /// Called after successful initialization; logs device state and syncs Sentry user metadata.
    /// </summary>
    protected virtual void OnInitialized()
    {
        _logger.LogInformation("Platform is {Platform}.", _systemInfo.Platform);

        var communicationStatus = _serviceProvider.GetRequiredService<ICommunicationStatus>();
        // Takes the first address passing IsLocal; with no such address, or an empty list, "None"
        // is logged.
        var address = communicationStatus.LocalIPAddresses.FirstOrDefault(i => i.IsLocal())?.ToString() ?? "None";
        _logger.LogInformation("IP Address is {Address}.", address);

        // Assuming the device's site/device number is already configured, grab them.
        //
        var deviceConfig = _serviceProvider.GetRequiredService<IDeviceHostConfigProperties>();
        _logger.LogInformation("Site is {Id}.", deviceConfig.Site.ToString());
        _logger.LogInformation("Device is {Device}.", deviceConfig.Number);

        // If we are on Android, also set the device config on Sentry's scope.
        //
        if (_serviceProvider.GetRequiredService<IOperatingSystem>().IsAndroid())
            ConfigureSentryScope(deviceConfig, communicationStatus);

        // Running is set last, after the device details are logged and, on Android, the Sentry
        // scope is configured.
        _statusManager.UpdateStatus(ApplicationStatus.Running);
    }

    /// <summary>
    /// Configures the Sentry scope with site, device, and network metadata for error reporting.
    /// </summary>
    /// <param name="deviceConfig">Device configuration provided by the site or operator.</param>
    /// <param name="communicationStatus">Communication status used to determine IP address.</param>
    private void ConfigureSentryScope(
        IDeviceHostConfigProperties deviceConfig,
        ICommunicationStatus communicationStatus)
    {
        // Uses the same builder as DeviceSentryEventProcessor, so the scope user and the per-event
        // user carry the same fields.
        var info = SentryUserBuilder.Build(
            deviceConfig,
            communicationStatus,
            _serviceProvider.GetRequiredService<ISiteInfoService>(),
            _serviceProvider.GetRequiredService<ISettingsService>());
        // The user is built once here, so these scope values reflect the state at initialization.
        SentrySdk.ConfigureScope(scope => scope.User = new SentryUser
        {
            Id = info.Id,
            IpAddress = info.IpAddress,
            Other = info.Other,
            Username = info.Username,
        });
    }

    /// <summary>
    /// Exits the application.
    /// </summary>
    protected abstract void ExitCore();

    /// <summary>
    /// Logs termination, updates the application status, and terminates services.
    /// </summary>
    protected void OnTerminating()
    {
        _logger.LogInformation("Application terminating.");
        // Terminating is reported before services are torn down, so status readers see it during
        // shutdown.
        _statusManager.UpdateStatus(ApplicationStatus.Terminating);
        try
        {
            // Runs off the caller's context and waits, so services finish stopping before exit proceeds.
            Task.Run(() => _serviceInitializer.TerminateServicesAsync()).GetAwaiter().GetResult();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Service termination failed.");
        }
    }
}
