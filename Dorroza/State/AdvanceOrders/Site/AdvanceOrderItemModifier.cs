namespace Dorroza.State.AdvanceOrders.Site;

/// <summary>
/// A modifier of an advance order item; it may hold its own modifiers, giving a tree of any depth.
/// </summary>
public class AdvanceOrderItemModifier
{
    public List<AdvanceOrderItemModifier>? Modifiers { get; set; }
    public string Name { get; set; } = null!;
    public decimal Price { get; set; }
    public int Quantity { get; set; }
    public string? SourceGroupId { get; set; }
    public string? SourceId { get; set; }
}
