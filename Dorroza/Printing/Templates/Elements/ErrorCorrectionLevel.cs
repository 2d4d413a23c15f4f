/*
 * QR error correction levels; QRCode defaults to H, the last value.
 */
namespace Dorroza.Printing.Templates.Elements
{
    public enum ErrorCorrectionLevel : int
    {
        L = 0,
        M = 1,
        Q = 2,
        H = 3,
    }
}
