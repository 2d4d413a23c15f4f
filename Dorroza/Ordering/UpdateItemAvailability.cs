namespace Dorroza.Ordering;

/// <summary>
/// A request to change items' availability. Declared from its callers: the properties they use.
/// </summary>
public class UpdateItemAvailability
{
    public List<ItemAvailabilityDetail> Details { get; set; }
}
