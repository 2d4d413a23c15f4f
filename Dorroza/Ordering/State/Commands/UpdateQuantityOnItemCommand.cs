namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// Sets the quantity of an ordered item. Declared from its handler: nothing of this program calls it.
/// </summary>
public class UpdateQuantityOnItemCommand : OrderCommand
{
    public Guid OrderItemId { get; set; }
    public int Quantity { get; set; }
}
