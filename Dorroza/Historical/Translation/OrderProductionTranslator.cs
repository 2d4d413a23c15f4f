/*
 * Builds the historical production record for an order from its state. ProductionSyncTime fills
 * both ChangedTime and SyncTime and must be set, or .Value throws InvalidOperationException. The
 * expected times and the other event times may stay null.
 */
using HistoricalOrderProduction = Dorroza.Historical.Site.OrderProduction;
using StateOrder = Dorroza.State.IOrder;

namespace Dorroza.Historical.Translation;

internal class OrderProductionTranslator : IOrderProductionTranslator
{
    public HistoricalOrderProduction Translate(StateOrder state)
    {
        return new HistoricalOrderProduction
        {
            CanceledTime = state.CanceledTime,
            ChangedTime = state.ProductionSyncTime!.Value,
            ExpectedFinishTime = state.ExpectedFinishTime,
            ExpectedReleaseTime = state.ExpectedReleaseTime,
            ExpectedStartTime = state.ExpectedStartTime,
            FinishedTime = state.FinishedTime,
            ManuallyReleased = state.ManuallyReleased,
            Order = state.Id,
            ReadyTime = state.ReadyTime,
            ReleasedTime = state.ReleasedTime,
            StartedTime = state.StartedTime,
            SyncTime = state.ProductionSyncTime!.Value,
            FulfilledTime = state.FulfilledTime
        };
    }
}
