namespace Dorroza.State.AdvanceOrders.Site;

/// <summary>
/// One line of an advance order as it is stored and sent between devices and the site, with its
/// optional nested modifiers.
/// </summary>
public class AdvanceOrderItem
{
    public string? Guest { get; set; }
    public bool Ignore { get; set; }
    public List<AdvanceOrderItemModifier>? Modifiers { get; set; }
    public string Name { get; set; } = null!;
    public string? Notes { get; set; }
    public decimal Price { get; set; }
    public int Quantity { get; set; }
    public string? SourceGroupId { get; set; }
    public string? SourceId { get; set; }
}
