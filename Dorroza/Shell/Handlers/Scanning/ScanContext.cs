/*
 * Holds what a scan resolved to: the decoded code data, and the order, order item and queue entry
 * found for it. It also records whether resolution succeeded and, if not, the message to show.
 */
namespace Dorroza.Shell.Handlers.Scanning;

using Dorroza.Printing.Documents;
using Dorroza.Printing.Templates.Elements;
using Dorroza.State;

internal class ScanContext {
    public bool Valid { get; set; }

    public string? Message { get; set; }

    /// <summary>
    /// Stays at its default when deserialization fails, so read it only after checking Valid.
    /// </summary>
    public QRCodeData Data { get; set; }

    public IOrder? Order { get; set; }

    public IOrderItem? OrderItem { get; set; }

    public IExpoOrder? ExpoOrder { get; set; }

    public IFulfillmentOrder? FulfillmentOrder { get; set; }

    /// <summary>
    /// ApproveItemProcessor reads this to decide whether to compare the expo item's station with
    /// the current one.
    /// </summary>
    public bool ValidateStation =>
        Data.Function is QRCodeFunction.ProcessItem
            or QRCodeFunction.ReadyOrder
            or QRCodeFunction.FinishOrder
            or QRCodeFunction.FulfillOrder
            or QRCodeFunction.FocusOrder;
}
