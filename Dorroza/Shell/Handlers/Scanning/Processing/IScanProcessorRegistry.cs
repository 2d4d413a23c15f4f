using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Shell.Handlers.Scanning.Processing;

/// <summary>
/// The scan processor of each QR code function.
/// </summary>
internal interface IScanProcessorRegistry
{
    IScanProcessor GetProcessor(QRCodeFunction function);
}
