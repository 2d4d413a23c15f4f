namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// Sets the seat of an ordered item. Declared from its handler: nothing of this program calls it.
/// </summary>
public class UpdateSeatOnItemCommand : OrderCommand
{
    public Guid OrderItemId { get; set; }
    public byte Seat { get; set; }
}
