/*
 * Holds the settings for a QR code printed with a line, defaulting to centred alignment, error
 * correction level H and size 6.
 */
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Printing.Documents;

public class QRCode
{
    #region Methods

    /// <summary>
    /// Line.Clone uses this to copy a line's QR code.
    /// </summary>
    public QRCode Clone()
    {
        return new QRCode
        {
            Align = Align,
            Data = Data,
            ErrorCorrectionLevel = ErrorCorrectionLevel,
            Size = Size,
        };
    }

    #endregion

    #region Properties

    public Alignment Align { get; set; } = Alignment.Center;

    public ErrorCorrectionLevel ErrorCorrectionLevel { get; set; } = ErrorCorrectionLevel.H;

    public string? Data { get; set; }

    public byte Size { get; set; } = 6;

    #endregion
}
