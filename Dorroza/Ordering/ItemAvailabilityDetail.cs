namespace Dorroza.Ordering;

/// <summary>
/// An item's availability. Declared from its callers: the properties they use.
/// </summary>
public class ItemAvailabilityDetail
{
    public Guid ItemId { get; set; }
    public int? QuantityAvailable { get; set; }
}
