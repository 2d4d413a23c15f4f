/*
 * Reads one byte after the two-byte code and switches double-strike on or off in the document
 * builder.
 */
using Dorroza.Ingestion.Printer.Documents;

namespace Dorroza.Ingestion.Printer.Commands;

internal class SelectDoubleStrikeModeCommand(IDocumentBuilder documentBuilder) : ICommand
{
    private readonly IDocumentBuilder _documentBuilder = documentBuilder;

    public byte[] Code { get; } = [0x1B, 0x47];

    public byte[] Execute(byte[] data)
    {
        var enabled = GetEnabled(data[2]);

        _documentBuilder.SetDoubleStrike(enabled);

        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 1;
    }

    /// <summary>
    /// Only bit 0 counts, so 0x01 and the ASCII digit '1' (0x31) enable it, while 0x02 disables it.
    /// </summary>
    private static bool GetEnabled(byte n)
    {
        return (n & 0x01) == 0x01;
    }
}
