/*
 * Builds the historical production record for an order item from its state. The three expected
 * times and SyncTime are required: .Value throws InvalidOperationException if any is null.
 * Canceled, finished, released and started times may stay null.
 */
using HistoricalOrderItemProduction = Dorroza.Historical.Site.OrderItemProduction;
using StateOrderItem = Dorroza.State.IOrderItem;

namespace Dorroza.Historical.Translation;

internal class OrderItemProductionTranslator : IOrderItemProductionTranslator
{
    public HistoricalOrderItemProduction Translate(StateOrderItem state)
    {
        return new HistoricalOrderItemProduction
        {
            CanceledTime = state.CanceledTime,
            ExpectedFinishTime = state.ExpectedFinishTime!.Value,
            ExpectedReleaseTime = state.ExpectedReleaseTime!.Value,
            ExpectedStartTime = state.ExpectedStartTime!.Value,
            FinishedTime = state.FinishedTime,
            ManuallyReleased = state.ManuallyReleased,
            OrderItem = state.Id,
            ReleasedTime = state.ReleasedTime,
            StartedTime = state.StartedTime,
            SyncTime = state.SyncTime!.Value
        };
    }
}
