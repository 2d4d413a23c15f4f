using System;
using System.Collections.Generic;

namespace Dorroza.State;

/// <summary>
/// Internal side of an expo queue. Orders are added and removed by the state layer, and
/// GetOrdersInternal hands back the internal types so callers can drive transitions without casting
/// from IExpoOrder.
/// </summary>
internal interface IExpoQueueInternal : IExpoQueue
{
    /// <summary>
    /// Adds an order to the queue.
    /// </summary>
    /// <param name="order"></param>
    void AddOrder(IExpoOrderInternal order);

    /// <summary>
    /// Gets internal order by id.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    IExpoOrderInternal GetOrderInternal(Guid id);

    /// <summary>
    /// Gets internal collection of orders.
    /// </summary>
    /// <returns></returns>
    IReadOnlyList<IExpoOrderInternal> GetOrdersInternal();

    /// <summary>
    /// Remove an order to the queue.
    /// </summary>
    /// <param name="order"></param>
    void RemoveOrder(IExpoOrderInternal order);
}
