/*
 * Marks a fulfillment order at a station as fulfilled, resolving it through the validator and
 * leaving the change itself to the order handler.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

internal class FulfillmentOrderFulfillCommandHandler : CommandHandler<FulfillmentOrderFulfillCommand>
{
	private readonly IOrderHandler _orderHandler;
	private readonly ICommandHandlerValidator _validator;

	public FulfillmentOrderFulfillCommandHandler(ICommandHandlerValidator validator, IOrderHandler orderHandler)
	{
		_orderHandler = orderHandler;
		_validator = validator;
	}

	protected override void HandleCommand(FulfillmentOrderFulfillCommand command, IStateInternal state, ICommandContext context)
	{
		// FulfillmentOrder wins when set; when it is Guid.Empty, Order is used instead.
		var orderIdentifier = command.FulfillmentOrder == Guid.Empty ? command.Order : command.FulfillmentOrder;
		IFulfillmentOrderInternal order = _validator.GetValidFulfillmentOrder(command.Station, orderIdentifier);

		// A repeated fulfill command for an already fulfilled order does nothing.
		if (!order.IsFulfilled)
			_orderHandler.Fulfill(order, context);
	}
}
