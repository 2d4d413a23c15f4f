/*
 * Reads the two margin bytes after the two-byte code and only checks them, without changing the
 * document.
 */
using Microsoft.Extensions.Logging;

namespace Dorroza.Ingestion.Printer.Commands;

internal class SetLeftMarginCommand(ILogger<PrinterIngestor> logger) : ICommand
{
    private readonly ILogger _logger = logger;

    public byte[] Code { get; } = [0x1D, 0x4C];

    public byte[] Execute(byte[] data)
    {
        byte nL = data[2];
        byte nH = data[3];

        // The margin nL + nH × 256 must be zero. Any other value is logged and otherwise ignored.
        if (nL != 0 || nH != 0)
        {
            _logger.LogError("Only left margin of 0 is supported.");
        }

        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 2;
    }
}
