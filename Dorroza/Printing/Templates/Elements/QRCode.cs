/*
 * QR code element with Data, centred alignment, H correction level, size 6 and no Function by
 * default; QRCodeParser validates these and fills Tokens from Data.
 */
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Printing.Templates.Elements
{
    public class QRCode : Element
    {
        public Alignment Align { get; set; } = Alignment.Center;
        public string? Data { get; set; }
        public ErrorCorrectionLevel ErrorCorrectionLevel { get; set; } = ErrorCorrectionLevel.H;
        public QRCodeFunction Function { get; set; } = QRCodeFunction.None;
        public byte Size { get; set; } = 6;
        public TextToken[] Tokens { get; set; } = [];
        public QRCode() : base(ElementType.QRCode) { }
    }
}
