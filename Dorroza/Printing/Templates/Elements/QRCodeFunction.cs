/*
 * QR code purposes; None is the default, and only with None does QRCodeParser reject empty Data.
 */
namespace Dorroza.Printing.Templates.Elements
{
    public enum QRCodeFunction : int
    {
        None = 0,
        FinishItem = 1,
        ApproveItem = 2,
        ProcessItem = 3,
        ProcessOrder = 4,
        ReadyOrder = 5,
        FinishOrder = 6,
        FulfillOrder = 7,
        FocusOrder = 8
    }
}
