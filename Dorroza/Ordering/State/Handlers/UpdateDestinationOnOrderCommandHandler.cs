/*
 * Changes the destination of the whole order instead of a single item, then reports
 * DestinationUpdated. No item is looked up, so the order is the only target.
 */
using Dorroza.Ordering.State.Commands;

namespace Dorroza.Ordering.State.Handlers;

internal class UpdateDestinationOnOrderCommandHandler : OrderCommandHandler<UpdateDestinationOnOrderCommand>
{
    public UpdateDestinationOnOrderCommandHandler(IServiceProvider serviceProvider) : base(serviceProvider)
    {
    }

    protected override void HandleCommand(UpdateDestinationOnOrderCommand command, Order order)
    {
        order.UpdateDestination(command.DestinationId);
        order.ReportChange(OrderChangedType.DestinationUpdated);
    }
}
