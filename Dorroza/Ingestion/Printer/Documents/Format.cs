/*
 * Holds the current text attributes that DocumentBuilder copies into each text block.
 */
namespace Dorroza.Ingestion.Printer.Documents;

internal class Format
{
    internal Dorroza.Printing.Documents.Alignment Alignment { get; set; }
    internal bool Bold { get; set; }
    internal int CodePage { get; set; } = 437;
    internal bool DoubleStrike { get; set; }
    internal int Font { get; set; } = 1;
    internal int Height { get; set; } = 1;
    internal bool Reverse { get; set; }
    internal bool Smoothing { get; set; }
    internal Dorroza.Printing.Documents.Underline Underline { get; set; }
    internal int Width { get; set; } = 1;

    /// <summary>
    /// Restores the same values as the property initializers. The 0 for Alignment and Underline is
    /// the default value of those enums.
    /// </summary>
    internal void Reset()
    {
        Alignment = 0;
        Bold = false;
        CodePage = 437;
        DoubleStrike = false;
        Font = 1;
        Height = 1;
        Reverse = false;
        Smoothing = false;
        Underline = 0;
        Width = 1;
    }
}
