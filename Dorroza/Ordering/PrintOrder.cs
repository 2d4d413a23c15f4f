namespace Dorroza.Ordering;

/// <summary>
/// A request to print an order. Declared from its callers: the properties they use.
/// </summary>
public class PrintOrder
{
    public Guid OrderId { get; set; }
}
