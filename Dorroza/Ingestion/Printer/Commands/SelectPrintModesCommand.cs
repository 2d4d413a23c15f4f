/*
 * Decodes one mode byte into font, bold, size and underline, and sets all four on the document
 * builder.
 */
using Dorroza.Ingestion.Printer.Documents;
using Dorroza.Printing.Documents;

namespace Dorroza.Ingestion.Printer.Commands;

internal class SelectPrintModesCommand(IDocumentBuilder documentBuilder) : ICommand
{
    private readonly IDocumentBuilder _documentBuilder = documentBuilder;

    public byte[] Code { get; } = [0x1B, 0x21];

    /// <summary>
    /// All four setters are called every time, so this command overwrites size, bold and underline
    /// values set earlier by other commands. For example, n = 0x38 gives font 1, bold on, height 2,
    /// width 2 and no underline.
    /// </summary>
    public byte[] Execute(byte[] data)
    {
        byte n = data[2];

        int font = GetFont(n);
        _documentBuilder.SetFont(font);

        bool isBold = GetBold(n);
        _documentBuilder.SetBold(isBold);

        int height = GetHeight(n);
        int width = GetWidth(n);
        _documentBuilder.SetCharacterSize(height, width);

        Underline underline = GetUnderline(n);
        _documentBuilder.SetUnderline(underline);

        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 1;
    }

    private static bool GetBold(byte n)
    {
        return (n & 0x08) == 0x08;
    }

    /// <summary>
    /// Bit 0 selects font 1 or font 2.
    /// </summary>
    private static int GetFont(byte n)
    {
        return (n & 0x01) + 1;
    }

    /// <summary>
    /// Bit 4 (0x10) doubles the height; without it, the height is 1.
    /// </summary>
    private static int GetHeight(byte n)
    {
        if ((n & 0x10) == 0x10)
        {
            return 2;
        }

        return 1;
    }

    /// <summary>
    /// Bit 5 (0x20) doubles the width.
    /// </summary>
    private static int GetWidth(byte n)
    {
        if ((n & 0x20) == 0x20)
        {
            return 2;
        }

        return 1;
    }

    /// <summary>
    /// Bit 7 (0x80) gives only single underline; this byte cannot select double.
    /// </summary>
    private static Underline GetUnderline(byte n)
    {
        if ((n & 0x80) == 0x80)
        {
            return Underline.Single;
        }

        return Underline.None;
    }
}
