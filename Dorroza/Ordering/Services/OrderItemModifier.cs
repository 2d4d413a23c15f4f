namespace Dorroza.Ordering.Services;

/// <summary>
/// A modifier to put on an order item, as an ordering request carries it. Declared from its callers: the properties they use.
/// </summary>
public class OrderItemModifier
{
    public string Description { get; set; }
    public Guid Id { get; set; }
    public Guid ItemId { get; set; }
    public Guid? ModifierCodeId { get; set; }
    public List<OrderItemModifier> Modifiers { get; set; }
    public Guid ModifierGroupId { get; set; }
    public Guid ParentEntryId { get; set; }
    public decimal Price { get; set; }
    public int Quantity { get; set; }
}
