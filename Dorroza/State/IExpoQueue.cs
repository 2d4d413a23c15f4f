using System;
using System.Collections.Generic;

namespace Dorroza.State;

/// <summary>
/// Represents a release to a expo station.
/// </summary>
public interface IExpoQueue
{
    /// <summary>
    /// Station the queue is for.
    /// </summary>
    int Station { get; }

    /// <summary>
    /// Event triggered when item status changes.
    /// </summary>
    event Action<IExpoOrder> ItemMakeStatusChanged;

    /// <summary>
    /// Event triggered when an order is canceled.
    /// </summary>
    event Action<IExpoOrder> OrderCanceled;

    /// <summary>
    /// Event triggered when an order is released.
    /// </summary>
    event Action<IExpoOrder> OrderReleased;

    /// <summary>
    /// Event triggered when the status of an order changes.
    /// </summary>
    /// <remarks>
    /// This event is triggered by calls to Start(), Recall(), and Finish(). It is not triggered by Cancel().
    /// </remarks>
    event Action<IExpoOrder, Status> OrderStatusChanged;

    /// <summary>
    /// Event triggered when collection of item changes.
    /// </summary>
    event Action<CollectionChangeType, IExpoOrder> QueueChanged;

    /// <summary>
    /// Gets an order from the queue by id.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    IExpoOrder GetOrder(Guid id);
    
    /// <summary>
    /// Gets a collection of orders on the queue.
    /// </summary>
    /// <returns></returns>
    /// <remarks>
    /// Method returns collection synchronously, the collection is threadsafe.
    /// </remarks>
    IReadOnlyList<IExpoOrder> GetOrders();
}
