using Dorroza.State;

namespace Dorroza.Shell.Services;

/// <summary>
/// Prints the current station's tickets and reports the state of its printer.
/// </summary>
internal interface IPrintingService : IDisposable
{
    /// <summary>
    /// Raised when the station printer's status or rerouting changes.
    /// </summary>
    event Action? StationPrinterChanged;

    /// <summary>
    /// Set while a print started here is on its way to a virtual printer; the virtual print
    /// monitor clears it when the chit arrives.
    /// </summary>
    bool Printing { get; set; }

    bool StationPrintVisible { get; }

    bool StationPrinterRerouted { get; }

    bool StationPrinterStatusNormal { get; }

    bool IsPrintable(IExpoOrder expoOrder);

    bool IsPrintable(IMakeItem makeItem);

    Task PrintAsync(IExpoOrder expoOrder);

    Task PrintAsync(IMakeItem makeItem);
}
