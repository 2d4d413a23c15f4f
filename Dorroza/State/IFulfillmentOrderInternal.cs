using System;
using System.Collections.Generic;

namespace Dorroza.State;

/// <summary>
/// Internal fulfillment order. Each transition here, such as Cancel, Fulfill, Made, Making or
/// Recall, applies to the whole fulfillment order rather than to a single item. SetStation moves
/// the order after release while OriginalStation keeps the first station it was released to.
/// </summary>
internal interface IFulfillmentOrderInternal : IFulfillmentOrder
{
    /// <summary>
    /// Internal access to items.
    /// </summary>
    new IReadOnlyList<IFulfillmentItemInternal> ItemsInternal { get; }

    /// <summary>
    /// Access to order.
    /// </summary>
    new IOrderInternal OrderInternal { get; }

    /// <summary>
    /// Add item.
    /// </summary>
    /// <param name="item"></param>
    void AddItem(IFulfillmentItemInternal item);

    /// <summary>
    /// Cancels the fulfillment.
    /// </summary>
    void Cancel();

    /// <summary>
    /// Fulfills the placement.
    /// </summary>
    void Fulfill(DateTimeOffset time);

    /// <summary>
    /// Marks the fulfillment as made.
    /// </summary>
    void Made();

    /// <summary>
    /// Marks the fulfillment has being made.
    /// </summary>
    void Making();

    /// <summary>
    /// Recalls the order.
    /// </summary>
    public void Recall();

    /// <summary>
    /// Update station that the order was released to.
    /// </summary>
    /// <param name="station"></param>
    void SetStation(int toStation);
}
