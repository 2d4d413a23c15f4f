using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Shell.Handlers.Scanning.Processing;

/// <summary>
/// Processes the scans of one QR code function.
/// </summary>
internal interface IScanProcessor
{
    QRCodeFunction Function { get; }

    Task<ScanResult> ProcessAsync(ScanContext context);
}
