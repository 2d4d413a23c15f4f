/*
 * Records a no-sale against a cash drawer by incrementing the no-sale count of the till currently
 * assigned to it; a drawer with no current till is looked up but nothing is counted.
 */
using Dorroza.Ordering.State.Commands;

namespace Dorroza.Ordering.State.Handlers
{
    internal class NoSaleCommandHandler : OrderingCommandHandler<NoSaleCommand>
    {
        protected override void HandleCommand(NoSaleCommand command, IOrderingState state)
        {
            CashDrawer cashDrawer = CommandHelper.GetValidCashDrawer(command.CashDrawerId, state);

            if (cashDrawer.CurrentTillId.HasValue)
            {
                Till till = CommandHelper.GetValidTill(cashDrawer.CurrentTillId.Value, state);

                till.IncrementNoSaleCount();
            }
        }
    }
}
