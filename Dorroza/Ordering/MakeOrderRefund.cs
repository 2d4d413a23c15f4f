namespace Dorroza.Ordering;

/// <summary>
/// A request to refund an order. Declared from its callers: the properties they use.
/// </summary>
public class MakeOrderRefund
{
    public Guid OrderId { get; set; }
    public Guid RefundReasonId { get; set; }
}
