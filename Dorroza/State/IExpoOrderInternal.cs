using System;
using System.Collections.Generic;

namespace Dorroza.State;

/// <summary>
/// Internal view of an expo order that adds the state transitions and the internal item and order
/// references. The "new" members here add members without hiding any member of IExpoOrder, since
/// IExpoOrder declares none by these names. Mutations are meant to go through the methods below so
/// that Changed and StatusChanged can be raised.
/// </summary>
internal interface IExpoOrderInternal : IExpoOrder
{
    /// <summary>
    /// Station that the expo was finished.
    /// </summary>
    new int? FinishedStation { get; }

    /// <summary>
    /// Access to internal items. Returned list can be enumerated for thread safety but cannot be modified.
    /// </summary>
    new IReadOnlyList<IExpoItemInternal> ItemsInternal { get; }

    /// <summary>
    /// Access to internal order reference. Use with caution as it can be modified externally.
    /// </summary>
    new IOrderInternal OrderInternal { get; }

    /// <summary>
    /// Event triggered when the expo status changes.
    /// </summary>
    event Action<IExpoOrderInternal, Status> StatusChanged;

    /// <summary>
    /// Add item to order.
    /// </summary>
    /// <param name="fulfillmentBatch"></param>
    void AddFulfillmentBatch(IFulfillmentBatch fulfillmentBatch);

    /// <summary>
    /// Add expo item to order.
    /// </summary>
    /// <param name="item"></param>
    void AddItem(IExpoItemInternal item);

    /// <summary>
    /// Cancel expo.
    /// </summary>
    /// <param name="time"></param>
    /// <param name="device"></param>
    void Cancel(DateTimeOffset time, int? device);

    /// <summary>
    /// The print was captured.
    /// </summary>
    /// <param name="time"></param>
    void CapturePrint(DateTimeOffset time);

    /// <summary>
    /// Mark order complete.
    /// </summary>
    /// <param name="time"></param>
    void Finish(DateTimeOffset time, int device);

    /// <summary>
    /// Get internal expo item by id.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    IExpoItemInternal GetItemInternal(Guid id);

    /// <summary>
    /// Convenience method to trigger Changed with FulfillmentBatches change type.
    /// </summary>
    void RaiseFulfillmentBatchChanged();

    /// <summary>
    /// Recalls the order.
    /// </summary>
    /// <param name="time"></param>
    void Recall(DateTimeOffset time);

    /// <summary>
    /// Mark order released.
    /// </summary>
    void Release(DateTimeOffset time);

    /// <summary>
    /// Remove fulfillment batch from order.
    /// </summary>
    /// <param name="id"></param>
    void RemoveFulfillmentBatch(Guid id);

    /// <summary>
    /// Update station that the order was released to.
    /// </summary>
    /// <param name="station"></param>
    void SetStation(int station);

    /// <summary>
    /// Mark order started.
    /// </summary>
    void Start(DateTimeOffset time);
}
