using System;
using System.Collections.Generic;

namespace Dorroza.State;

/// <summary>
/// Internal side of a fulfillment queue. Adding and removing orders here is what QueueChanged
/// reports to the public side. GetOrdersInternal returns the internal types so callers can change
/// order state directly.
/// </summary>
internal interface IFulfillmentQueueInternal : IFulfillmentQueue
{
    /// <summary>
    /// Adds an order to the queue.
    /// </summary>
    /// <param name="order"></param>
    void AddOrder(IFulfillmentOrderInternal order);
    
    /// <summary>
    /// Gets internal order by id.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    IFulfillmentOrderInternal GetOrderInternal(Guid id);

    /// <summary>
    /// Gets internal collection of orders.
    /// </summary>
    /// <returns></returns>
    IReadOnlyList<IFulfillmentOrderInternal> GetOrdersInternal();

    /// <summary>
    /// Remove an order to the queue.
    /// </summary>
    /// <param name="order"></param>
    void RemoveOrder(IFulfillmentOrderInternal order);
}
