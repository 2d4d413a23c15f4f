using System;
using System.Collections.Generic;

namespace Dorroza.State;

/// <summary>
/// Represents a collection of fulfillment orders.
/// </summary>
public interface IFulfillmentQueue
{
    /// <summary>
    /// Station the queue is for.
    /// </summary>
    int Station { get; }

    /// <summary>
    /// Event triggered when the status of an order changes.
    /// </summary>
    event Action<IFulfillmentOrder> OrderStatusChanged;

    /// <summary>
    /// Event triggered when collection of orders changes.
    /// </summary>
    event Action<CollectionChangeType, IFulfillmentOrder> QueueChanged;

    /// <summary>
    /// Gets an order from the queue by id.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    IFulfillmentOrder GetOrder(Guid id);
    
    /// <summary>
    /// Gets a collection of orders on the queue.
    /// </summary>
    /// <returns></returns>
    /// <remarks>
    /// Method returns collection synchronously, the collection is threadsafe.
    /// </remarks>
    IReadOnlyList<IFulfillmentOrder> GetOrders();
}
