/*
 * Decodes one size byte into height and width multipliers and passes both to the builder's
 * SetCharacterSize.
 */
using Dorroza.Ingestion.Printer.Documents;

namespace Dorroza.Ingestion.Printer.Commands;

internal class SelectCharacterSizeCommand(IDocumentBuilder documentBuilder) : ICommand
{
    private readonly IDocumentBuilder _documentBuilder = documentBuilder;

    public byte[] Code { get; } = [0x1D, 0x21];

    public byte[] Execute(byte[] data)
    {
        byte n = data[2];

        int height = GetHeight(n);
        int width = GetWidth(n);

        _documentBuilder.SetCharacterSize(height, width);

        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 1;
    }

    /// <summary>
    /// Bits 0 to 2 give a height of 1 to 8; for example, n = 0x11 gives height 2.
    /// </summary>
    private static int GetHeight(byte n)
    {
        return (n & 0x07) + 1;
    }

    /// <summary>
    /// Bits 4 to 6 give a width of 1 to 8; n = 0x11 gives width 2, and bits 3 and 7 are ignored.
    /// </summary>
    private static int GetWidth(byte n)
    {
        return ((n & 0x70) >> 4) + 1;
    }
}
