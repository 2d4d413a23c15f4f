/*
 * Reads one byte after the two-byte code and switches reverse printing on or off in the document
 * builder.
 */
using Dorroza.Ingestion.Printer.Documents;

namespace Dorroza.Ingestion.Printer.Commands;

internal class SelectReversePrintModeCommand(IDocumentBuilder documentBuilder) : ICommand
{
    private readonly IDocumentBuilder _documentBuilder = documentBuilder;

    public byte[] Code { get; } = [0x1D, 0x42];

    public byte[] Execute(byte[] data)
    {
        var enabled = GetEnabled(data[2]);

        _documentBuilder.SetReverse(enabled);

        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 1;
    }

    /// <summary>
    /// Only bit 0 counts, so 0x01 and '1' enable it, while 0x00 and 0x02 disable it.
    /// </summary>
    private static bool GetEnabled(byte n)
    {
        return (n & 0x01) == 0x01;
    }
}
