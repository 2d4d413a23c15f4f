using System;
using System.Collections.Generic;

namespace Dorroza.State;

/// <summary>
/// Fulfillment view of an order at one station. IsCanceled, IsFulfilled and IsMade are aggregates
/// over Items; with an empty Items list, their value depends on the implementation. Station can
/// differ from OriginalStation after a reroute.
/// </summary>
public interface IFulfillmentOrder
{
    /// <summary>
    /// Triggered when the fulfillment order status changes.
    /// </summary>
    event Action<IFulfillmentOrder> StatusChanged;

    /// <summary>
    /// Id of the fulfillment order.
    /// </summary>
    public Guid Id { get; }

    /// <summary>
    /// All items in the fulfilller are canceled.
    /// </summary>
    bool IsCanceled { get; }

    /// <summary>
    /// All items in the fulfiller are fulfilled.
    /// </summary>
    bool IsFulfilled { get; }

    /// <summary>
    /// All items in the fulfiller are made.
    /// </summary>
    bool IsMade { get; }

    /// <summary>
    /// None of the items in the fulfiller are released.
    /// </summary>
    bool IsMaking { get; }

    /// <summary>
    /// Items that are fulfilled.
    /// </summary>
    IReadOnlyList<IFulfillmentItem> Items { get; }

    /// <summary>
    /// Name of the fulfillment station.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Full order reference.
    /// </summary>
    public IOrder Order { get; }

    /// <summary>
    /// Station the fulfillment order was originally released to.
    /// </summary>
    int OriginalStation { get; }

    /// <summary>
    /// Station the fulfillment order was released to.
    /// </summary>
    public int Station { get; }
}
