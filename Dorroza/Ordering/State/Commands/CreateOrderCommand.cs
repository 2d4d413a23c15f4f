/*
 * Carries the data for creating an order under the inherited OrderId. OrderingEventProcessor skips
 * its party check for this type, because that check would look up an order that is only now being
 * created.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

[Validator(typeof(CreateOrderCommandValidator))]
public class CreateOrderCommand : OrderCommand
{
    public Guid AreaId { get; set; }
    public Guid DestinationId { get; set; }
    public Guid DeviceId { get; set; }
    public Guid EmployeeId { get; set; }
    public bool IsTab { get; set; }
    public string? Name { get; set; } 
    public int Ordinal { get; set; }
    public Guid? QueueId { get; set; }
    public DateTimeOffset Time { get; set; }
}
