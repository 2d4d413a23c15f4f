/*
 * Turns an add-discount command into an OrderDiscount on the given order, copying the command's
 * fields in constructor order, then records a DiscountAdded change on that order.
 */
using System;
using Dorroza.Ordering.State.Commands;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Ordering.State.Handlers
{
	internal class AddDiscountToOrderCommandHandler
	: OrderCommandHandler<AddDiscountToOrderCommand>
	{
		public AddDiscountToOrderCommandHandler(IServiceProvider serviceProvider)
		: base(serviceProvider)
		{
		}

		protected override void HandleCommand(
			AddDiscountToOrderCommand command,
			Order order)
		{
			var orderDiscount = new OrderDiscount(
				command.OrderDiscountId,
				command.DiscountId,
				command.Amount,
				command.EmployeeId,
				command.CreatedTime,
				command.Name,
				command.ApprovedByEmployeeId,
				command.Code,
				false);

			// The discount is attached before the change is reported, so the report follows the
			// actual mutation of the order.
			order.AddDiscount(orderDiscount);
			order.ReportChange(OrderChangedType.DiscountAdded);
		}
	}
}
