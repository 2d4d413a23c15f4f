/*
 * Horizontal placement choices, Left by default for Text and Center for QRCode.
 */
namespace Dorroza.Printing.Templates
{
    public enum Alignment : int
    {
        Left = 0,
        Center = 1,
        Right = 2,
    }
}
