using Dorroza.Application;
using Dorroza.Settings;

namespace Dorroza.Printing;

/// <summary>
/// Finds a station's printer in the site settings; without a station, the printer of this
/// device's station. Null when the station, or its printer, is not set.
/// </summary>
internal class PrinterProvider(ISettingsService settingsService, IDeviceHostConfigProperties hostDevice) : IPrinterProvider
{
    private readonly ISettingsService _settingsService = settingsService;
    private readonly int _hostDevice = hostDevice.Number;

    public Settings.Site.Printer? GetPrinter(int station)
    {
        var printer = _settingsService.GetStation(station)?.Printer;
        return printer is null ? null : _settingsService.GetPrinter(printer.Value);
    }

    public Settings.Site.Printer? GetPrinter()
    {
        var station = _settingsService.GetDevice(_hostDevice)?.Station;
        return station is null ? null : GetPrinter(station.Value);
    }
}
