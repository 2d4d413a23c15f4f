/*
 * Sets the order's tax-exempt flag and its exemption id in a single call, then reports
 * OrderTaxExemptUpdated so the change is visible.
 */
using Dorroza.Ordering.State.Commands;

namespace Dorroza.Ordering.State.Handlers;

internal class UpdateOrderTaxExemptCommandHandler : OrderCommandHandler<UpdateOrderTaxExemptCommand>
{
    public UpdateOrderTaxExemptCommandHandler(IServiceProvider serviceProvider) : base(serviceProvider)
    {
    }

    protected override void HandleCommand(UpdateOrderTaxExemptCommand command, Order order)
    {
        order.UpdateTaxExempt(command.TaxExempt, command.TaxExemptId);
        order.ReportChange(OrderChangedType.OrderTaxExemptUpdated);
    }
}
