/*
 * Marks an order ready through the order handler after the validator resolves it.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

internal class OrderReadyCommandHandler : CommandHandler<OrderReadyCommand>
{
	private readonly IOrderHandler _orderHandler;
	private readonly ICommandHandlerValidator _validator;

	public OrderReadyCommandHandler(ICommandHandlerValidator validator,
		IOrderHandler orderHandler)
	{
		_orderHandler = orderHandler;
		_validator = validator;
	}

	protected override void HandleCommand(OrderReadyCommand command, IStateInternal state, ICommandContext context)
	{
		IOrderInternal order = _validator.GetValidOrder(command.Order);

		// Only an order that is not yet ready is passed on, so repeated ready commands do nothing.
		if (!order.IsReady)
			_orderHandler.Ready(order, context);
	}
}
