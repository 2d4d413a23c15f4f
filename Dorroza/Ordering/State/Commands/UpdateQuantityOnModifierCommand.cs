namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// Sets the quantity of a modifier of an ordered item. Declared from its handler: nothing of this program calls it.
/// </summary>
public class UpdateQuantityOnModifierCommand : OrderCommand
{
    public Guid ModifierId { get; set; }
    public Guid OrderItemId { get; set; }
    public int Quantity { get; set; }
}
