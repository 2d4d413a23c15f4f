namespace Dorroza.Ordering;

/// <summary>
/// A request to put a message on an order item. Declared from its callers: the properties they use.
/// </summary>
public class SetMessageOnItem
{
    public string Message { get; set; }
    public Guid OrderId { get; set; }
    public Guid OrderItemId { get; set; }
}
