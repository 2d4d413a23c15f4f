/*
 * Adds or removes a list of item ids on an expo order for a fulfillment batch. Only the add call
 * takes a creation time.
 */
using Dorroza.State.Changes;
using System;
using System.Collections.Generic;

namespace Dorroza.State.Processing
{
    internal interface IFulfillmentBatchHandler
    {
        void Add(IExpoOrderInternal expoOrder, List<Guid> items, Guid fulfillmentBatch, DateTimeOffset created);
        void Remove(IExpoOrderInternal expoOrder, List<Guid> items, Guid fulfillmentBatch);
    }
}
