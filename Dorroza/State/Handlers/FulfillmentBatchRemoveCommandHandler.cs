/*
 * Removes the listed items from an expo order's fulfillment batch at the command's station,
 * passing the command Id on to the batch handler.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

internal class FulfillmentBatchRemoveCommandHandler : CommandHandler<FulfillmentBatchRemoveCommand>
{
	private readonly IFulfillmentBatchHandler _fulfillmentBatchHandler;
	private readonly ICommandHandlerValidator _validator;

	public FulfillmentBatchRemoveCommandHandler(IFulfillmentBatchHandler fulfillmentBatchHandler,
		ICommandHandlerValidator validator)
	{
		_fulfillmentBatchHandler = fulfillmentBatchHandler;
		_validator = validator;
	}

	protected override void HandleCommand(FulfillmentBatchRemoveCommand command, IStateInternal state, ICommandContext context)
	{
		// An empty ExpoOrder Guid falls back to the Order field, so the command can name its
		// target by either identifier.
		var orderIdentifier = command.ExpoOrder == Guid.Empty ? command.Order : command.ExpoOrder;
		// The expo order is looked up for this station specifically, not across all stations.
		IExpoOrderInternal expoOrder = _validator.GetValidExpoOrder(command.Station, orderIdentifier);
		_fulfillmentBatchHandler.Remove(expoOrder, command.Items, command.Id);
	}
}
