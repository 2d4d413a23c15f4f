namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// Sets the destination of an order. Declared from its handler: nothing of this program calls it.
/// </summary>
public class UpdateDestinationOnOrderCommand : OrderCommand
{
    public Guid DestinationId { get; set; }
}
