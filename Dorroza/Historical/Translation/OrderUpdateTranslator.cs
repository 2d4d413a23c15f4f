/*
 * Builds an order-update record from an order's details change and table. DetailsChangedTime and
 * DetailsSyncTime must both be set, or .Value throws InvalidOperationException.
 */
using HistoricalOrderUpdate = Dorroza.Historical.Site.OrderUpdate;
using StateOrder = Dorroza.State.IOrder;

namespace Dorroza.Historical.Translation;

internal class OrderUpdateTranslator : IOrderUpdateTranslator
{
    public HistoricalOrderUpdate Translate(StateOrder state)
    {
        return new HistoricalOrderUpdate
        {
            ChangedTime = state.DetailsChangedTime!.Value,
            Order = state.Id,
            SyncTime = state.DetailsSyncTime!.Value,
            Table = state.Table
        };
    }
}
