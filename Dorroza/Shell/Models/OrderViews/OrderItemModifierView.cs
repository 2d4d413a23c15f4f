namespace Dorroza.Shell.Models.OrderViews;

/// <summary>
/// A modifier of an order item as the order panel shows it. Declared from its callers: the
/// properties they use.
/// </summary>
public class OrderItemModifierView
{
    public string Description { get; set; }
    public Guid Id { get; set; }
    public Guid ItemId { get; set; }
    public Guid? ModifierCodeId { get; set; }
    public string ModifierCodeName { get; set; }
    public List<OrderItemModifierView> Modifiers { get; set; } = new List<OrderItemModifierView>();
    public Guid OrderItemId { get; set; }
    public decimal Price { get; set; }
    public int Quantity { get; set; }
    public bool Selected { get; set; }
}
