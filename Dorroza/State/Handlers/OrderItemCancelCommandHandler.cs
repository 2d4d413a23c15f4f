/*
 * Cancels a single item of an order, found by order and item identifiers, through the item
 * handler.
 */
using Dorroza.State.Commands;
using Dorroza.State.Processing;

namespace Dorroza.State.Handlers;

internal class OrderItemCancelCommandHandler : CommandHandler<OrderItemCancelCommand>
{
	private readonly IItemHandler _itemHandler;
	private readonly ICommandHandlerValidator _validator;

	public OrderItemCancelCommandHandler(ICommandHandlerValidator validator, IItemHandler itemHandler)
	{
		_itemHandler = itemHandler;
		_validator = validator;
	}

	protected override void HandleCommand(OrderItemCancelCommand command, IStateInternal state, ICommandContext context)
	{
		// The item is resolved within its order; the handler receives true as its second argument
		// and the context.
		IOrderItemInternal item = _validator.GetValidOrderItem(command.Order, command.Item);

		// Items that are already canceled are skipped, so a repeated command has no effect.
		if (!item.IsCanceled)
			_itemHandler.Cancel(item, true, context);
	}
}
