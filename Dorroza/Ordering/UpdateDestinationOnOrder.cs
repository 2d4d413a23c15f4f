namespace Dorroza.Ordering;

/// <summary>
/// A request to change an order's destination. Declared from its callers: the properties they use.
/// </summary>
public class UpdateDestinationOnOrder
{
    public Guid DestinationId { get; set; }
    public Guid OrderId { get; set; }
}
