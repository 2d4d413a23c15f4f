/*
 * Consumes one byte after the two-byte code and only checks it; the builder is never touched.
 */
using Microsoft.Extensions.Logging;

namespace Dorroza.Ingestion.Printer.Commands;

internal class SelectInternationalCharacterSetCommand(ILogger<PrinterIngestor> logger) : ICommand
{
    private readonly ILogger _logger = logger;

    public byte[] Code { get; } = [0x1B, 0x52];

    public byte[] Execute(byte[] data)
    {
        var c = data[2];

        // Only set 0 passes silently. Any other set is logged and otherwise ignored.
        if (c != 0)
        {
            _logger.LogError("International character set {Set} not supported.", c);
        }

        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 1;
    }
}
