namespace Dorroza.Printing.Documents;

/// <summary>
/// Describes how to print a section of text.
/// </summary>
public class TextBlock
{
    #region Methods

    /// <summary>
    /// Copies every style property and the text; all members are values or strings, so the copy is
    /// independent of the original.
    /// </summary>
    public TextBlock Clone()
    {
        return new TextBlock
        {
            Alignment = Alignment,
            Bold = Bold,
            Color = Color,
            DoubleStrike = DoubleStrike,
            Fill = Fill,
            Font = Font,
            Height = Height,
            Reverse = Reverse,
            Smooth = Smooth,
            Text = Text,
            Underline = Underline,
            Width = Width
        };
    }

    /// <summary>
    /// Compares the style of this TextBlock with another, ignoring its text.
    /// </summary>
    public bool StyleEquals(TextBlock other)
    {
        // Text is left out of the comparison, so two blocks count as equal when only their text
        // differs, for example when deciding whether blocks can be merged.
        return
            Alignment == other.Alignment
         && Bold == other.Bold
         && Color == other.Color
         && DoubleStrike == other.DoubleStrike
         && Fill == other.Fill
         && Font == other.Font
         && Height == other.Height
         && Reverse == other.Reverse
         && Smooth == other.Smooth
         && Underline == other.Underline
         && Width == other.Width;
    }

    #endregion

    #region Properties

    /// <summary>
    /// How to align the text within its line.
    /// </summary>
    public Alignment Alignment { get; set; }

    /// <summary>
    /// When true, the text will be bolded.
    /// </summary>
    public bool Bold { get; set; }

    /// <summary>
    /// The colour to use when printing.
    /// </summary>
    public int Color { get; set; } = 1;

    /// <summary>
    /// When true, the text will be double striked, yielding a bolded look.
    /// </summary>
    public bool DoubleStrike { get; set; }

    /// <summary>
    /// When true, the text's background will be filled.
    /// </summary>
    public bool Fill { get; set; }

    /// <summary>
    /// The font to use when printing.
    /// </summary>
    public int Font { get; set; } = 1;

    /// <summary>
    /// The vertical stretch factor. 1 is default.
    /// </summary>
    public int Height { get; set; } = 1;

    /// <summary>
    /// When true, the text will be printed like a shadow. It implicitly includes Fill.
    /// </summary>
    public bool Reverse { get; set; }

    /// <summary>
    /// When true, the text will be printed smoothed out, like anti-aliased text on a monitor.
    /// </summary>
    public bool Smooth { get; set; }

    /// <summary>
    /// The text to display.
    /// </summary>
    public required string Text { get; set; }

    /// <summary>
    /// How to underline the text.
    /// </summary>
    public Underline Underline { get; set; }

    /// <summary>
    /// The horizontal stretch factor. 1 is default.
    /// </summary>
    public int Width { get; set; } = 1;
}
#endregion
