/*
 * Applies timing supplied in the command to an existing order through the timing helper, passing
 * false where the add handler passes true.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

internal class OrderTimingSetCommandHandler : CommandHandler<OrderTimingSetCommand>
{
	private readonly IOrderTimingHelper _orderTimingHelper;

	public OrderTimingSetCommandHandler(IOrderTimingHelper orderTimingHelper)
	{
		_orderTimingHelper = orderTimingHelper;
	}

	protected override void HandleCommand(OrderTimingSetCommand command, IStateInternal state, ICommandContext context)
	{
		// The order is looked up directly in the state rather than through the validator.
		var order = state.GetOrderInternal(command.Order);

		// An unknown order ID is silently ignored instead of raising an error.
		if (order == default)
			return;

		_orderTimingHelper.UpdateOrderTiming(order, command.Timing, false, context);
	}
}
