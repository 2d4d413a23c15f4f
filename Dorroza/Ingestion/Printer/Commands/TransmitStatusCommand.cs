/*
 * Answers a status request with one byte, and logs any n it does not support.
 */
using Microsoft.Extensions.Logging;

namespace Dorroza.Ingestion.Printer.Commands;

internal class TransmitStatusCommand(ILogger<PrinterIngestor> logger) : ICommand
{
    private readonly ILogger _logger = logger;

    public byte[] Code { get; } = [0x1D, 0x72];

    public byte[] Execute(byte[] data)
    {
        var n = data[2];

        // 1 or '1' replies with a single zero byte. Any other n is logged and gets an empty reply.
        if (n == 1 || n == '1')
        {
            return [0x00];
        }
        else
        {
            _logger.LogError("Unsupported n value of {n} for GS r command.", n);
        }

        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 1;
    }
}
