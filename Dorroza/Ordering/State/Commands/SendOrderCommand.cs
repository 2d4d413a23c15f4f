namespace Dorroza.Ordering.State.Commands;

/// <summary>
/// Sends an order's unsent items, or only the given ones. Declared from its handler: nothing of this program calls it.
/// </summary>
public class SendOrderCommand : OrderCommand
{
    public Guid? DestinationId { get; set; }
    public bool LimitItems { get; set; }
    public List<Guid> OrderItemIds { get; set; }
    public DateTimeOffset Time { get; set; }
}
