namespace Dorroza.Printing.Documents;

/// <summary>
/// Class defining what to print and how to print.
/// </summary>
public class Line
{
    #region Properties

    /// <summary>
    /// Null and empty are kept apart both by Clone and by the JSON converter.
    /// </summary>
    public List<TextBlock>? Blocks { get; set; }

    /// <summary>
    /// How to cut after printing the contents of this line.
    /// </summary>
    public Cut Cut { get; set; }

    /// <summary>
    /// How many blank lines to leave after the line is printed.
    /// </summary>
    public int Feed { get; set; } = 1;

    /// <summary>
    /// Optional image to print with this line.
    /// </summary>
    public Image? Image { get; set; }

    /// <summary>
    /// Optional QR code to print with this line.
    /// </summary>
    public QRCode? QRCode { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// Blocks stays null when it is null on the original, rather than becoming an empty list.
    /// </summary>
    public Line Clone()
    {
        return new Line
        {
            Blocks = Blocks?.Select(b => b.Clone()).ToList(),
            Cut = Cut,
            Feed = Feed,
            Image = Image?.Clone(),
            QRCode = QRCode?.Clone()
        };
    }

    #endregion
}
