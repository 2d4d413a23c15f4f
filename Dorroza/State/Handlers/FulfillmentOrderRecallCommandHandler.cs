/*
 * Recalls a fulfilled fulfillment order at a station, resolving it through the validator and
 * leaving the change itself to the order handler.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

internal class FulfillmentOrderRecallCommandHandler : CommandHandler<FulfillmentOrderRecallCommand>
{
	private readonly IOrderHandler _orderHandler;
	private readonly ICommandHandlerValidator _validator;

	public FulfillmentOrderRecallCommandHandler(ICommandHandlerValidator validator, IOrderHandler orderHandler)
	{
		_orderHandler = orderHandler;
		_validator = validator;
	}

	protected override void HandleCommand(FulfillmentOrderRecallCommand command, IStateInternal state, ICommandContext context)
	{
		// FulfillmentOrder wins when set; when it is Guid.Empty, Order is used instead.
		var orderIdentifier = command.FulfillmentOrder == Guid.Empty ? command.Order : command.FulfillmentOrder;
		IFulfillmentOrderInternal order = _validator.GetValidFulfillmentOrder(command.Station, orderIdentifier);

		// Only a fulfilled order can be recalled; recalling an unfulfilled one is a no-op.
		if (order.IsFulfilled)
			_orderHandler.Recall(order, context);
	}
}
