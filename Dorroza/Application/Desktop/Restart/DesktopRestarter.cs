/*
 * Restarts the desktop application by launching a separate Restarter executable with the current
 * process id and then asking the application to exit. When the configuration disables restart, the
 * request only logs a warning. Restarting subscribers are awaited and the status is set to
 * restarting before anything is launched, so listeners act while the old process still runs. Exit
 * is queued on a background task, so RestartAsync returns without waiting for shutdown.
 */
using Dorroza.Application.Restart;
using Dorroza.Application.Status;
using Dorroza.Diagnostics;
using Dorroza.Logging;
using Dorroza.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Dorroza.Application.Desktop.Restart;

internal class DesktopRestarter : IApplicationRestarter
{
    private const string Upgrader = "Restarter";

    public DesktopRestarter(
        DesktopRestarterConfig config,
        IDeviceApplication application,
        IApplicationStatusManager applicationStatus,
        IProcessFactory processFactory,
        IOperatingSystem operatingSystem,
        ITaskStatics taskStatics,
        ILogger<DesktopRestarter> logger
    )
    {
        _application = application;
        _applicationStatus = applicationStatus;
        _config = config;
        _logger = logger;
        _operatingSystem = operatingSystem;
        _processFactory = processFactory;
        _taskStatics = taskStatics;
    }

    /// <summary>
    /// Awaited before the helper process is launched; exceptions from subscribers are logged and
    /// reported, not propagated.
    /// </summary>
    public event Func<Task>? Restarting;

    public async Task RestartAsync()
    {
        _logger.LogInformation("Application restarting.");

        if (!_config.EnableRestart)
        {
            _logger.LogWarning("Restart disabled, not restarting application.");
            return;
        }

        // Handlers and the status update complete before the helper process starts and the exit is
        // queued.
        await RaiseRestartingAsync();
        _applicationStatus.UpdateStatus(ApplicationStatus.ApplicationRestarting);
        LaunchNew();
        Exit();
    }

    private void LaunchNew()
    {
        var process = _processFactory.CreateProcess();
        var sourcePid = _processFactory.GetCurrentProcess().Id;
        process.StartInfo.FileName = Upgrader;
        // The helper receives this process id as its only argument.
        process.StartInfo.Arguments = sourcePid.ToString();
        if (_operatingSystem.IsWindows())
        {
            process.StartInfo.UseShellExecute = false;
        }
        else if (_operatingSystem.IsMacOS())
        {
            // chmod +x on Restarter completes before Start, so the helper file is executable when
            // launched.
            EnsureExecuteAccess();
        }

        process.Start();
    }

    private void EnsureExecuteAccess()
    {
        var process = _processFactory.CreateProcess();
        process.StartInfo.FileName = "chmod";
        process.StartInfo.Arguments = "+x Restarter";
        process.Start();
        process.WaitForExit();
    }

    /// <summary>
    /// The exit call is handed to the task abstraction instead of being awaited; a failure inside
    /// it is logged and reported instead of escaping the background work.
    /// </summary>
    private void Exit()
    {
        _taskStatics.Run(
            () =>
            {
                try
                {
                    _application.Exit();
                }
                catch (Exception ex)
                {
                    _logger.LogAndReportError(ex, "Failed to exit application.");
                }
            }
        );
    }

    public async Task RaiseRestartingAsync()
    {
        // Copying the delegate to a local keeps the null check and the call on the same value even
        // if handlers are removed in between. With several handlers, Invoke returns only the last
        // handler's task, so only that one is awaited.
        var restarting = Restarting;
        if (restarting != null)
        {
            try
            {
                await restarting.Invoke();
            }
            catch (Exception ex)
            {
                _logger.LogAndReportError(ex, "Unexpected exception reporting application restarting.");
            }
        }
    }

    private readonly IDeviceApplication _application;
    private readonly IApplicationStatusManager _applicationStatus;
    private readonly DesktopRestarterConfig _config;
    private readonly ILogger _logger;
    private readonly IOperatingSystem _operatingSystem;
    private readonly IProcessFactory _processFactory;
    private readonly ITaskStatics _taskStatics;
}
