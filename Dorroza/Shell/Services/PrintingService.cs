using Dorroza.Printing.Documents;
using Dorroza.Printing.Status;
using Dorroza.Settings.Site;
using Dorroza.State;
using PrinterService = Dorroza.Printing.IPrintingService;

namespace Dorroza.Shell.Services;

/// <summary>
/// The station printer is the printer that the printing service gives for the current station.
/// </summary>
internal class PrintingService : IPrintingService
{
    private readonly PrinterService _printerService;
    private readonly IExpoOrderPrinter _expoOrderPrinter;
    private readonly IMakeItemPrinter _makeItemPrinter;
    private readonly ICurrentStation _currentStation;

    public PrintingService(PrinterService printerService, IExpoOrderPrinter expoOrderPrinter, IMakeItemPrinter makeItemPrinter, ICurrentStation currentStation)
    {
        _printerService = printerService;
        _expoOrderPrinter = expoOrderPrinter;
        _makeItemPrinter = makeItemPrinter;
        _currentStation = currentStation;

        _printerService.PrinterStatusChanged += OnPrinterStatusChanged;
        _printerService.ReroutingChanged += OnReroutingChanged;
    }

    public event Action? StationPrinterChanged;

    public bool Printing { get; set; }

    public bool StationPrintVisible => StationPrinter is not null;

    public bool StationPrinterRerouted =>
        StationPrinter is { } printer && _printerService.GetAllReroutes().Any(i => i.Source == printer.Number && i.Target.HasValue);

    /// <summary>
    /// A virtual printer, or no printer at all, counts as normal.
    /// </summary>
    public bool StationPrinterStatusNormal =>
        StationPrinter is not { } printer
        || printer.Type == PrinterType.Virtual
        || _printerService.GetPrinterStatus(printer.Number) == PrinterStatus.Normal;

    private Printer? StationPrinter =>
        _currentStation.Settings is { } station ? _printerService.GetPrinter(station.Number) : null;

    public void Dispose()
    {
        _printerService.PrinterStatusChanged -= OnPrinterStatusChanged;
        _printerService.ReroutingChanged -= OnReroutingChanged;
    }

    public bool IsPrintable(IExpoOrder expoOrder) => StationPrintVisible && !expoOrder.Order.IsCanceled;

    public bool IsPrintable(IMakeItem makeItem) => StationPrintVisible && !makeItem.IsCanceled;

    public Task PrintAsync(IExpoOrder expoOrder)
    {
        MarkVirtualPrint();
        return _expoOrderPrinter.PrintAsync(expoOrder);
    }

    public Task PrintAsync(IMakeItem makeItem)
    {
        MarkVirtualPrint();
        return _makeItemPrinter.PrintAsync(makeItem);
    }

    private void MarkVirtualPrint() =>
        Printing = StationPrinter?.Type == PrinterType.Virtual;

    private void OnPrinterStatusChanged(PrinterStatusChange change)
    {
        if (change.Printer == StationPrinter?.Number)
            StationPrinterChanged?.Invoke();
    }

    private void OnReroutingChanged() =>
        StationPrinterChanged?.Invoke();
}
