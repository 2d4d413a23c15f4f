namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// Splits an ordered item into shares under new entry ids. Declared from its handler: nothing of this program calls it.
/// </summary>
public class SplitItemOnOrderCommand : OrderCommand
{
    public List<Guid> NewEntryIds { get; set; }
    public byte SplitCount { get; set; }
    public Guid SplitItemId { get; set; }
    public Guid OrderItemId { get; set; }
}
