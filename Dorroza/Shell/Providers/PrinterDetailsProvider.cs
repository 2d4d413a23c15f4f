/*
 * Builds display rows for configured printers by combining settings with live status and reroute
 * data from the printing service. GetPrinters and GetPrinter both go through Translate, which
 * starts from defaults and overwrites each field only when the related setting or reroute is
 * found.
 */
namespace Dorroza.Shell.Providers;

using Resources = Dorroza.Shell.Resources;
using IPrintingService = Dorroza.Printing.IPrintingService;
using Dorroza.Printing;
using Dorroza.Printing.Status;
using Dorroza.Settings;
using Dorroza.Shell.Services;
using Dorroza.Settings.Site;

internal class PrinterDetailsProvider : IPrinterDetailsProvider
{
    private readonly IPrintingService _printingService;
    private readonly ISettingsService _settingsService;
    private readonly ICurrentDevice _currentDevice;

    public PrinterDetailsProvider(IPrintingService printingService, ISettingsService settingsService, ICurrentDevice currentDevice)
    {
        _printingService = printingService;
        _settingsService = settingsService;
        _currentDevice = currentDevice;
    }

    public List<PrinterDetails> GetPrinters()
    {
        List<PrinterDetails> details = [];
        // Rows are returned sorted by printer name.
        List<Printer> printers = [.. _settingsService.GetPrinters().OrderBy(i => i.Name)];
        foreach (Printer printer in printers)
        {
            details.Add(Translate(printer));
        }
        return details;
    }

    /// <summary>
    /// The number must exist in settings; the result is passed to Translate, which reads its fields
    /// directly.
    /// </summary>
    public PrinterDetails GetPrinter(int number)
    {
        Printer? printer = _settingsService.GetPrinter(number, false);
        return Translate(printer!);
    }

    private PrinterDetails Translate(Printer printer)
    {
        // Defaults: unknown device, Virtual or NotSet address by type, NotDetermined status and an
        // empty reroute name.
        PrinterDetails info = new()
        {
            CurrentDevice = printer.Device == _currentDevice.Settings.Number,
            DeviceName = Resources.Unknown,
            IPAddress = printer.Type == PrinterType.Virtual ? Resources.Virtual : Resources.NotSet,
            Name = printer.Name,
            Number = printer.Number,
            ReroutedToName = "",
            Type = printer.Type,
            Status = PrinterStatus.NotDetermined
        };
        if (printer.Type != PrinterType.Virtual)
        {
            // Virtual printers never have their status queried and stay NotDetermined.
            info.Status = _printingService.GetPrinterStatus(printer.Number);
        }
        DeviceSettings? device = _settingsService.GetDevice(printer.Device, true);
        if (device is not null)
        {
            info.DeviceName = device.Name;
        }
        if (printer.Type != PrinterType.Virtual && printer.IPEndpoint is not null)
        {
            // The address is shown only when the endpoint record exists and has an IPAddress;
            // otherwise NotSet remains.
            IPEndpoint? endpoint = _settingsService.GetIPEndpoint(printer.IPEndpoint.Value, false);
            if (endpoint is not null && endpoint.IPAddress is not null)
            {
                info.IPAddress = endpoint.IPAddress.ToString();
            }
        }
        // Takes the first reroute whose source is this printer; its target number is then resolved
        // to a printer name.
        int? reroute = _printingService.GetAllReroutes().FirstOrDefault(i => i.Source == printer.Number)?.Target;
        if (reroute.HasValue)
        {
            Printer? reroutedPrinter = _settingsService.GetPrinter(reroute.Value, true);
            if (reroutedPrinter is not null)
            {
                info.ReroutedToName = reroutedPrinter.Name;
            }
        }
        return info;
    }
}

/// <summary>
/// Flat view model filled by PrinterDetailsProvider.Translate for display.
/// </summary>
public class PrinterDetails
{
    public bool CurrentDevice { get; set; }
    public string DeviceName { get; set; }
    public string IPAddress { get; set; }
    public string Name { get; set; }
    public int Number { get; set; }
    public string ReroutedToName { get; set; }
    public PrinterType Type { get; set; }
    public PrinterStatus Status { get; set; }
}
