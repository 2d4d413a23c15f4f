/*
 * Decides whether a printer's assigned profile must be sent to it, and if so sends it and records
 * the result. A stored PrinterIdentity keeps the serial number, the profile number and the time of
 * the last successful application. The profile is applied again when any of these no longer
 * matches the printer and its settings, or when the call is forced. After each success the
 * identity is saved and ProfileApplied is raised on a background task.
 */
using Dorroza.Logging;
using Dorroza.Printing.Persistence;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.Threading.Tasks;

namespace Dorroza.Printing.Printer;

internal class PrinterProfileManager : IPrinterProfileManager
{
    private readonly IPrintRepository _printRepository;
    private readonly ISettingsService _settingsService;
    private readonly ITimeProvider _timeProvider;
    private readonly ITaskStatics _taskStatics;
    private readonly ILogger<PrinterProfileManager> _logger;

    public PrinterProfileManager(
        IPrintRepository printRepository,
        ISettingsService settingsService,
        ITimeProvider timeProvider,
        ITaskStatics taskStatics,
        ILogger<PrinterProfileManager> logger)
    {
        _printRepository = printRepository;
        _settingsService = settingsService;
        _timeProvider = timeProvider;
        _taskStatics = taskStatics;

        _logger = logger;
    }

    public async Task EnsureProfileAppliedAsync(IPrinter printer, bool force, CancellationToken cancellationToken)
    {
        // Printers without a profile, and printers that are not connected, are skipped before any
        // printer traffic or database read.
        var profile = GetAssignedProfile(printer.Number);
        if (profile == null)
        {
            _logger.LogDebug("Printer {PrinterNumber} does not have a profile assigned.", printer.Number);
            return;
        }

        if (!printer.IsConnected)
        {
            _logger.LogDebug("Printer {PrinterNumber} is not connected. Skipping profile application.", printer.Number);
            return;
        }

        // A failed read gives null instead of an exception, and the comparison below treats null
        // like any other serial.
        var serialNumber = await GetSerialNumberAsync(printer, cancellationToken);
        var printerIdentity = await _printRepository.GetPrinterIdentityAsync(printer.Number, cancellationToken);
        if (printerIdentity == null)
        {
            // A printer with no stored identity always gets the profile. If the serial reads as
            // "A", it differs from the stored null. If the read fails, the stored null profile
            // number differs from the assigned one.
            printerIdentity = new PrinterIdentity() { Printer = printer.Number };
        }

        // ShouldApplyProfile runs first, so its reason is logged even when force would apply the
        // profile anyway.
        if (ShouldApplyProfile(printer, profile, printerIdentity, serialNumber) || force)
        {
            await ApplyProfileAsync(printer, profile, printerIdentity, serialNumber, cancellationToken);
        }
    }

    private async Task ApplyProfileAsync(IPrinter printer, PrinterProfile profile, PrinterIdentity printerIdentity,
        string? serialNumber,
        CancellationToken cancellationToken)
    {
        _logger.LogDebug("Applying profile {ProfileName} to printer {PrinterNumber}.", profile.Name, printer.Number);
        try
        {
            // The identity changes only after the printer accepts the profile. A failure here
            // keeps the old record, so the next check tries again.
            await printer.ApplyProfileAsync(profile, cancellationToken);

            printerIdentity.SerialNumber = serialNumber;
            printerIdentity.Profile = profile.Number;
            printerIdentity.ProfileApplied = _timeProvider.GetLocalNow().ToUniversalTime();
            await _printRepository.SavePrinterIdentityAsync(printerIdentity, cancellationToken);

            RaiseProfileApplied(printer.Number);
        }
        catch (PrinterException ex)
        {
            _logger.LogWarning(ex, "Failed to apply profile {ProfileName} to printer {PrinterNumber}.", profile.Name, printer.Number);
        }
    }

    /// <summary>
    /// A profile number that no longer resolves counts as no
    /// profile.
    /// </summary>
    private PrinterProfile? GetAssignedProfile(int printer)
    {
        var printerSetting = _settingsService.GetPrinter(printer);
        if (printerSetting == null)
        {
            return null;
        }

        if (printerSetting.Profile.HasValue)
        {
            var profile = _settingsService.GetPrinterProfile(printerSetting.Profile.Value);
            if (profile != null)
            {
                return profile;
            }
        }

        return null;
    }

    private async Task<string?> GetSerialNumberAsync(IPrinter printer, CancellationToken cancellationToken)
    {
        string? serialNumber = null;
        try
        {
            serialNumber = await printer.GetSerialNumberAsync(cancellationToken);
        }
        catch (PrinterException ex)
        {
            _logger.LogWarning(ex, "Failed to get serial number for printer {PrinterNumber}.", printer.Number);
        }
        return serialNumber;
    }

    private bool ShouldApplyProfile(IPrinter printer,  PrinterProfile profile, PrinterIdentity printerIdentity, string? serialNumber)
    {
        // Null takes part in the comparison: a stored "A" against a failed read of null counts as
        // a change, and so does null to "A".
        if (printerIdentity.SerialNumber != serialNumber)
        {
            _logger.LogInformation("Printer {PrinterNumber} serial number has changed from {OldSerialNumber} to {NewSerialNumber}.",
                printer.Number, printerIdentity.SerialNumber, serialNumber);
            return true;
        }

        if (profile.Number != printerIdentity.Profile)
        {
            _logger.LogInformation("Printer {PrinterNumber} profile has changed from {OldProfile} to {NewProfile}.",
                printer.Number, printerIdentity.Profile, profile.Number);
            return true;
        }

        // A lifted comparison with a null ProfileApplied is false, so this check never fires for a
        // record without a time.
        if (profile.Updated > printerIdentity.ProfileApplied)
        {
            _logger.LogInformation("Printer {PrinterNumber} profile {ProfileName} has been updated since last check.",
                printer.Number, profile.Name);
            return true;
        }
        return false;
    }

    public event Action<int>? ProfileApplied;

    private void RaiseProfileApplied(int printer)
    {
        // The delegate is copied, so an unsubscribe between the null check and the call cannot
        // leave a null to invoke.
        var profileApplied = ProfileApplied;
        if (profileApplied != null)
        {
            // Handlers run on a background task, possibly after EnsureProfileAppliedAsync has
            // returned. If one handler throws, the exception is logged and later handlers in the
            // invocation list do not run.
            _taskStatics.Run(() =>
            {
                try
                {
                    profileApplied(printer);
                }
                catch (Exception ex)
                {
                    _logger.LogAndReportError(ex, "Unexpected exception reporting profile applied.");
                }
            });
        }
    }
}
