namespace Dorroza.Ordering;

/// <summary>
/// A request to change a modifier's quantity. Declared from its callers: the properties they use.
/// </summary>
public class UpdateQuantityOnModifier
{
    public Guid ModifierId { get; set; }
    public Guid OrderId { get; set; }
    public Guid OrderItemId { get; set; }
    public int Quantity { get; set; }
}
