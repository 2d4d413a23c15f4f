/*
 * Reads one byte after the two-byte code, turns it into an Alignment and sets it on the document
 * builder.
 */
using Dorroza.Ingestion.Printer.Documents;
using Dorroza.Printing.Documents;

namespace Dorroza.Ingestion.Printer.Commands;

internal class SelectJustificationCommand(IDocumentBuilder documentBuilder) : ICommand
{
    private readonly IDocumentBuilder _documentBuilder = documentBuilder;

    public byte[] Code { get; } = [0x1B, 0x61];

    public byte[] Execute(byte[] data)
    {
        byte n = data[2];

        Alignment alignment = GetAlignment(n);

        _documentBuilder.SetAlignment(alignment);

        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 1;
    }

    /// <summary>
    /// Accepts both raw values and ASCII digits: 2 or '2' gives right, 1 or '1' gives center.
    /// Anything else, including 0 and unknown values such as 5, falls back to left.
    /// </summary>
    private static Alignment GetAlignment(byte n)
    {
        if (n == 2 || n == '2')
        {
            return Alignment.Right;
        }
        else if (n == 1 || n == '1')
        {
            return Alignment.Center;
        }
        else
        {
            return Alignment.Left;
        }
    }
}
