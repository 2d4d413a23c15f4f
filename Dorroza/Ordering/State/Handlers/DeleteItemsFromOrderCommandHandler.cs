/*
 * Deletes order items and reverses their effect on sold counts: the order-level handler marks each
 * listed item deleted and reports ItemsRemoved once, and the state-level handler subtracts each
 * item's quantity from the matching Item.
 */
using System;
using Dorroza.Ordering.State.Commands;
using Dorroza.State.Commands;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Ordering.State.Handlers;

internal class DeleteItemsFromOrderCommandHandler
: OrderCommandHandler<DeleteItemsFromOrderCommand>
{
	public DeleteItemsFromOrderCommandHandler(IServiceProvider serviceProvider)
	: base(serviceProvider)
	{
	}
	
	protected override void HandleCommand(DeleteItemsFromOrderCommand command, IOrderingState state)
	{
		base.HandleCommand(command, state);

		var order = GetValidOrder(command, state);

		foreach (var orderItemId in command.OrderItemIds)
        {
			var orderItem = GetValidOrderItem(orderItemId, order);
			
			var item = CommandHelper.GetValidItem(orderItem.ItemId, state);
			// The quantity is negated, so deleting a line of quantity 2 adjusts the sold count by
			// -2.
			item.AdjustQuantitySold(-orderItem.Quantity);
        }
	}

	protected override void HandleCommand(DeleteItemsFromOrderCommand command, Order order)
	{
		foreach (var orderItemId in command.OrderItemIds)
        {
			var orderItem = GetValidOrderItem(orderItemId, order);
			orderItem.Delete();
        }

		order.ReportChange(OrderChangedType.ItemsRemoved);
	}
}
