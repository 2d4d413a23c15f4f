namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// Puts a new modifier in the place of a quantity of an old one. Declared from its handler: nothing of this program calls it.
/// </summary>
public class SubstituteModifiersCommand : OrderCommand
{
    public CommandOrderItemModifier NewModifier { get; set; }
    public Guid OldModifierId { get; set; }
    public Guid OrderItemId { get; set; }
    public int Quantity { get; set; }
}
