/*
 * Base for commands on a single order. OrderingEventProcessor reads OrderId to find the owning
 * party.
 */
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Commands;

public abstract class OrderCommand : IOrderingCommand
{
    public Guid OrderId { get; set; }
    public Calculation.OrderCalculatedChanges CalculatedChanges { get; set; }
}
