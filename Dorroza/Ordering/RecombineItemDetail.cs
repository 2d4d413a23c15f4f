namespace Dorroza.Ordering;

/// <summary>
/// A piece of a split item. Declared from its callers: the properties they use.
/// </summary>
public class RecombineItemDetail
{
    public Guid OrderId { get; set; }
    public Guid OrderItemId { get; set; }
}
