namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// Repeats items on an order under new entry ids. Declared from its handler: nothing of this program calls it.
/// </summary>
public class RepeatItemsOnOrderCommand : OrderCommand
{
    public List<Guid> NewEntryIds { get; set; }
    public List<Guid> OrderItemIds { get; set; }
}
