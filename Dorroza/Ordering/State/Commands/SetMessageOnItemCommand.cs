namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// Sets the message of an ordered item. Declared from its handler: nothing of this program calls it.
/// </summary>
public class SetMessageOnItemCommand : OrderCommand
{
    public string Message { get; set; }
    public Guid OrderItemId { get; set; }
}
