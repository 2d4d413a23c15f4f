/*
 * Cancels an order found by the validator, leaving the cancellation itself to the order handler.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

internal class OrderCancelCommandHandler : CommandHandler<OrderCancelCommand>
{
	private readonly IOrderHandler _orderHandler;
	private readonly ICommandHandlerValidator _validator;

	public OrderCancelCommandHandler(ICommandHandlerValidator validator,
		IOrderHandler orderHandler)
	{
		_orderHandler = orderHandler;
		_validator = validator;
	}

	protected override void HandleCommand(OrderCancelCommand command, IStateInternal state, ICommandContext context)
	{
		IOrderInternal order = _validator.GetValidOrder(command.Order);

		// An order that is already canceled is left alone, so repeated cancel commands do nothing.
		if (!order.IsCanceled)
			_orderHandler.Cancel(order, context);
	}
}
