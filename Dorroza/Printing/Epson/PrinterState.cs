using Dorroza.Printing.Documents;

namespace Dorroza.Printing.Epson
{
    /// <summary>
    /// Text style currently applied, so formatting commands need only be sent when a value changes.
    /// </summary>
    internal class PrinterState
    {
        internal Alignment Alignment { get; set; }
        /// <summary>
        /// Color, font, height and width start at 1, not 0, as the printer's baseline.
        /// </summary>
        internal int Color { get; set; } = 1;
        internal int Font { get; set; } = 1;
        internal int Height { get; set; } = 1; // Default height to 1
        internal bool IsBold { get; set; } = false;
        internal bool IsDoubleStrike { get; set; } = false;
        internal bool IsReverse { get; set; } = false;
        internal bool IsSmooth { get; set; } = false;
        internal Underline Underline { get; set; }

        internal int Width { get; set; } = 1; // Default width to 1
    }
}
