/*
 * Exits the device application, after logging an optional reason and turning kiosk mode off when
 * it is both enabled and supported.
 */
using Dorroza.Application;
using Microsoft.Extensions.Logging;

namespace Dorroza.Shell.Handlers;

internal class ExitApplicationHandler
    :   IExitApplicationHandler
{
    #region Fields

    private IDeviceApplication _deviceApplication;
    private IKioskMode _kioskMode;
    private ILogger<ExitApplicationHandler> _logger;

    #endregion Fields

    #region Constructors

    public ExitApplicationHandler(
            IDeviceApplication deviceApplication,
            IKioskMode kioskMode,
            ILogger<ExitApplicationHandler> logger)
    {
        _deviceApplication = deviceApplication;
        _kioskMode = kioskMode;
        _logger = logger;
    }

    #endregion Constructors

    #region Methods

    public void Execute(string? reason = null)
    {
        if (reason is not null)
            _logger.LogInformation("Exiting application: {Reason}", reason);

        // Both flags must hold, so Disable is called only on a kiosk mode that is active and
        // supported here. It runs before Exit, while the application is still running.
        if (_kioskMode.IsEnabled && _kioskMode.IsSupported)
            _kioskMode.Disable();

        _deviceApplication.Exit();
    }

    #endregion Methods
}
