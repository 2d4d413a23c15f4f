/*
 * Changes an order's table through the order handler, after the validator resolves the order.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

internal class OrderUpdateCommandHandler : CommandHandler<OrderUpdateCommand>
{
	private readonly IOrderHandler _orderHandler;
	private readonly ICommandHandlerValidator _validator;

	public OrderUpdateCommandHandler(IOrderHandler orderHandler, ICommandHandlerValidator validator)
	{
		_orderHandler = orderHandler;
		_validator = validator;
	}

	protected override void HandleCommand(OrderUpdateCommand command, IStateInternal state, ICommandContext context)
	{
		IOrderInternal order = _validator.GetValidOrder(command.Order);

		// The handler is called only when the table actually differs; the same table, or an update
		// that changes nothing else, is a no-op.
		if (command.Table != order.Table)
			_orderHandler.Update(order, command.Table, context);
	}
}
