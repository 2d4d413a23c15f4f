/*
 * Reads one byte after the two-byte code and sets the matching underline style on the document
 * builder.
 */
using Dorroza.Ingestion.Printer.Documents;
using Dorroza.Printing.Documents;

namespace Dorroza.Ingestion.Printer.Commands;

internal class SelectUnderlineModeCommand(IDocumentBuilder documentBuilder) : ICommand
{
    private readonly IDocumentBuilder _documentBuilder = documentBuilder;

    public byte[] Code { get; } = [0x1B, 0x2D];

    public byte[] Execute(byte[] data)
    {
        var underline = GetUnderline(data[2]);

        _documentBuilder.SetUnderline(underline);

        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 1;
    }

    /// <summary>
    /// 2 or '2' gives double and 1 or '1' gives single. Any other value, including 0 and '0', gives
    /// none.
    /// </summary>
    private static Underline GetUnderline(byte n)
    {
        if (n == 2 || n == '2')
        {
            return Underline.Double;
        }
        else if (n == 1 || n == '1')
        {
            return Underline.Single;
        }
        else
        {
            return Underline.None;
        }
    }
}
