/*
 * Adds every surcharge carried by the command to one order, building an OrderSurcharge from the
 * fields of each entry.
 */
using System;
using Dorroza.Ordering.State.Commands;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Ordering.State.Handlers
{
	internal class AddSurchargesToOrderCommandHandler
	: OrderCommandHandler<AddSurchargesToOrderCommand>
	{
		public AddSurchargesToOrderCommandHandler(IServiceProvider serviceProvider)
		: base(serviceProvider)
		{
		}

		protected override void HandleCommand(
			AddSurchargesToOrderCommand command,
			Order order)
		{
			// A SurchargeAdded change is reported once per surcharge, so three surcharges give
			// three reports and an empty list adds nothing and reports nothing.
			foreach (var commandSurcharge in command.Surcharges)
			{
				var orderSurcharge = new OrderSurcharge(
					commandSurcharge.Id,
					commandSurcharge.Name,
					commandSurcharge.Amount,
					commandSurcharge.SurchargeId,
					commandSurcharge.OrderItemId,
					commandSurcharge.SystemApplied,
					commandSurcharge.EmployeeId,
					commandSurcharge.ApprovedByEmployeeId);

				order.AddSurcharge(orderSurcharge);
				order.ReportChange(OrderChangedType.SurchargeAdded);
			}
		}
	}
}
