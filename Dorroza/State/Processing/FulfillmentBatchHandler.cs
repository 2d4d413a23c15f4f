/*
 * Assigns expo items of an expo order to fulfillment batches and removes them again, creating or
 * dropping the batch record as needed and raising the order's batch-changed notification after
 * each change.
 */
namespace Dorroza.State.Processing;

using System;
using System.Collections.Generic;
using System.Linq;

// internal implementation (not part of public API)
internal class FulfillmentBatchHandler : IFulfillmentBatchHandler
{
    public void Add(IExpoOrderInternal expoOrder, List<Guid> items, Guid fulfillmentBatchId, DateTimeOffset created)
    {
        // An existing batch id is reused, so the batch keeps the created time of its first Add
        // while each item gets this call's time.
        if (expoOrder.GetFulfillmentBatch(fulfillmentBatchId) == null)
        {
            var fulfillmentBatch = new FulfillmentBatch(fulfillmentBatchId, created);
            expoOrder.AddFulfillmentBatch(fulfillmentBatch);
        }

        foreach (var item in items)
        {
            var expoItem = expoOrder.GetItemInternal(item);
            expoItem.AssignFulfillmentBatch(fulfillmentBatchId, created);
        }
        expoOrder.RaiseFulfillmentBatchChanged();
    }

    public void Remove(IExpoOrderInternal expoOrder, List<Guid> items, Guid fulfillmentBatch)
    {
        var clearFulfillmentBatch = false;
        // The batch is dropped only when no item outside the list still carries it: with items A
        // and B in the batch, list [A] keeps it and [A, B] drops it.
        foreach (var expoItem in expoOrder.ItemsInternal.Where(i => i.FulfillmentBatch == fulfillmentBatch))
        {
            if (items.Contains(expoItem.Id))
            {
                expoItem.ClearFulfillmentBatch();
            }
            else if (!clearFulfillmentBatch)
            {
                clearFulfillmentBatch = true;
            }
        }

        if (!clearFulfillmentBatch)
        {
            expoOrder.RemoveFulfillmentBatch(fulfillmentBatch);
        }
        expoOrder.RaiseFulfillmentBatchChanged();
    }
}
