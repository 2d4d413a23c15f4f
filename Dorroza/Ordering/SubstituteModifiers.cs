using Dorroza.Ordering.Services;

namespace Dorroza.Ordering;

/// <summary>
/// A request to put one modifier in another's place. Declared from its callers: the properties they use.
/// </summary>
public class SubstituteModifiers
{
    public OrderItemModifier NewModifier { get; set; }
    public Guid OldModifierId { get; set; }
    public Guid OrderId { get; set; }
    public Guid OrderItemId { get; set; }
    public int Quantity { get; set; }
}
