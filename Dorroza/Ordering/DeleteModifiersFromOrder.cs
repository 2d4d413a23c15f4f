namespace Dorroza.Ordering;

/// <summary>
/// A request to delete modifiers from an order item. Declared from its callers: the properties they use.
/// </summary>
public class DeleteModifiersFromOrder
{
    public List<Guid> ModifierIds { get; set; }
    public Guid OrderId { get; set; }
    public Guid OrderItemId { get; set; }
}
