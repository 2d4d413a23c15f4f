using Dorroza.Ordering.Services;

namespace Dorroza.Ordering;

/// <summary>
/// A request to order modifiers on an item. Declared from its callers: the properties they use.
/// </summary>
public class OrderModifiers
{
    public List<OrderItemModifier> Details { get; set; }
    public Guid OrderId { get; set; }
}
