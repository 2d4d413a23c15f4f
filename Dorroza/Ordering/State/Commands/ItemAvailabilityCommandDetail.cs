namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// The quantity available of one item. Declared from its handler: nothing of this program calls it.
/// </summary>
public class ItemAvailabilityCommandDetail
{
    public Guid ItemId { get; set; }
    public int? QuantityAvailable { get; set; }
}
