namespace Dorroza.Ordering;

/// <summary>
/// A request to delete payments from an order. Declared from its callers: the properties they use.
/// </summary>
public class DeletePaymentsFromOrder
{
    public Guid OrderId { get; set; }
    public List<Guid> PaymentIds { get; set; }
}
