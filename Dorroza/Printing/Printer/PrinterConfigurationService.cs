/*
 * Keeps printer profiles applied in response to an explicit request, to settings changes, and to
 * an ApplyPrinterProfilesMessage from a peer. Every path ends in
 * IPrinterProfileManager.EnsureProfileAppliedAsync for the printers that the print job printer
 * knows. An explicit request broadcasts to peers and then forces re-application locally. A
 * received message only applies locally, so it is not broadcast again. Settings changes trigger
 * unforced background runs, so the manager's own checks decide whether anything is sent to a
 * printer.
 */
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Logging;
using Dorroza.Printing.Processing;
using Dorroza.Printing.Processing.Notifications;
using Dorroza.Settings;
using Dorroza.Threading.Tasks;

namespace Dorroza.Printing.Printer;

internal class PrinterConfigurationService : IPrinterConfigurationService, IDisposable
{
    private readonly ILogger _logger;
    private readonly INotificationService _notificationService;
    private readonly IPrintJobPrinter _printJobPrinter;
    private readonly IPrinterProfileManager _printerProfileManager;
    private readonly ISettingsService _settingsService;
    private readonly ITaskStatics _taskStatics;

    public PrinterConfigurationService(ILogger<PrinterConfigurationService> logger, INotificationService notificationService,
        IPrintJobPrinter printJobPrinter, IPrinterProfileManager printerProfileManager, ISettingsService settingsService, ITaskStatics taskStatics)
    {
        _logger = logger;
        _notificationService = notificationService;
        _printJobPrinter = printJobPrinter;
        _printerProfileManager = printerProfileManager;
        _settingsService = settingsService;
        _taskStatics = taskStatics;

        _settingsService.PrinterChanged += OnPrinterChanged;
        _settingsService.PrinterProfileChanged += OnPrinterProfileChanged;
        _notificationService.Subscribe<ApplyPrinterProfilesMessage>(OnApplyPrinterProfilesReceived);
    }

    public void Dispose()
    {
        _settingsService.PrinterChanged -= OnPrinterChanged;
        _settingsService.PrinterProfileChanged -= OnPrinterProfileChanged;
    }

    public async Task ApplyProfilesAsync(CancellationToken cancellationToken)
    {
        // Peers are notified first. NotifyPeersAsync swallows broadcast errors, so local
        // application still runs if the broadcast fails.
        await NotifyPeersAsync(cancellationToken);
        await ApplyLocalProfilesAsync(cancellationToken);
    }

    private void OnApplyPrinterProfilesReceived(ApplyPrinterProfilesMessage message)
    {
        // Runs in the background so the handler returns at once. Errors are logged and reported,
        // not thrown.
        _taskStatics.Run(async () =>
        {
            try
            {
                _logger.LogInformation("Received ApplyPrinterProfilesMessage notification.");
                await ApplyLocalProfilesAsync(CancellationToken.None);
            }
            catch (Exception ex)
            {
                _logger.LogAndReportError(ex, "Failed to process ApplyPrinterProfilesMessage.");
            }
        });
    }

    /// <summary>
    /// Forces re-application on each printer in turn. An exception that escapes the manager stops
    /// the loop, and the remaining printers are skipped.
    /// </summary>
    internal async Task ApplyLocalProfilesAsync(CancellationToken cancellationToken)
    {
        var printers = _printJobPrinter.GetPrinters();
        _logger.LogInformation("Applying profiles to {PrinterCount} printers.", printers.Count());

        foreach (var printer in printers)
        {
            await _printerProfileManager.EnsureProfileAppliedAsync(printer, true, cancellationToken);
        }
    }

    public async Task NotifyPeersAsync(CancellationToken cancellationToken)
    {
        // The broadcast runs on a task that catches every exception there, so this method does not
        // fail because of the broadcast.
        await _taskStatics.Run(() =>
        {
            try
            {
                _notificationService.Broadcast(new ApplyPrinterProfilesMessage());
                _logger.LogDebug("Broadcasted ApplyPrinterProfilesMessage.");
            }
            catch (Exception ex)
            {
                _logger.LogAndReportError(ex, "Failed to broadcast ApplyPrinterProfilesMessage.");
            }
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Here number is a printer number. The matching printer gets an unforced check in the
    /// background, so an unchanged printer is left alone.
    /// </summary>
    private void OnPrinterChanged(int number)
    {
        foreach (var printer in _printJobPrinter.GetPrinters())
        {
            if (printer.Number == number)
            {
                _taskStatics.Run(async () =>
                {
                    try
                    {
                        await _printerProfileManager.EnsureProfileAppliedAsync(printer, false, CancellationToken.None);
                    }
                    catch (Exception ex)
                    {
                        _logger.LogAndReportError(ex, "Failed to apply printer profile after printer change.");
                    }
                });
            }
        }
    }

    /// <summary>
    /// Here number is a profile number, so each printer's settings are read to find the printers
    /// assigned to it. For example, if printers 1 and 2 both use profile 3 and profile 3 changes,
    /// two background checks start.
    /// </summary>
    private void OnPrinterProfileChanged(int number)
    {
        foreach (var printer in _printJobPrinter.GetPrinters())
        {
            var currentPrinter = _settingsService.GetPrinter(printer.Number);
            if (currentPrinter?.Profile == number)
            {
                _taskStatics.Run(async () =>
                {
                    try
                    {
                        await _printerProfileManager.EnsureProfileAppliedAsync(printer, false, CancellationToken.None);
                    }
                    catch (Exception ex)
                    {
                        _logger.LogAndReportError(ex, "Failed to apply printer profile after profile change.");
                    }
                });
            }
        }
    }
}
