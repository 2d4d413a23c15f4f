using System;
using System.Collections.Generic;

namespace Dorroza.State;

/// <summary>
/// Internal order with transitions. Most mutators take both an event time and a received time, so
/// the time an event happened is kept apart from the time it arrived.
/// </summary>
internal interface IOrderInternal : IOrder, IStateObject
{
    /// <summary>
    /// Overridden with internal return type.
    /// </summary>
    new DateTimeOffset Created { get; }

    /// <summary>
    /// Expo orders that are part of this order.
    /// </summary>
    new IReadOnlyList<IExpoOrderInternal> ExpoOrdersInternal { get; }

    /// <summary>
    /// Fulfillment orders that are part of this order.
    /// </summary>
    new IReadOnlyList<IFulfillmentOrderInternal> FulfillmentOrdersInternal { get; }

    /// <summary>
    /// True when the order has at least one fulfillment order.
    /// </summary>
    new bool HasFulfillmentOrders { get; }

    /// <summary>
    /// Overridden with internal return type.
    /// </summary>
    new Guid Id { get; }

    /// <summary>
    /// Overridden with internal return type.
    /// </summary>
    new bool IsFulfilled { get; }

    /// <summary>
    /// Overridden with internal return type.
    /// </summary>
    new IReadOnlyList<IOrderItemInternal> ItemsInternal { get; }

    /// <summary>
    /// Time the print was last captured.
    /// </summary>
    new DateTimeOffset? LastPrinted { get; }
    
    /// <summary>
    /// Add expo order to order.
    /// </summary>
    /// <param name="expoOrder"></param>
    void AddExpoOrder(IExpoOrderInternal expoOrder);
    
    /// <summary>
    /// Add fulfillment order to order.
    /// </summary>
    /// <param name="fulfillmentOrder"></param>
    void AddFulfillmentOrder(IFulfillmentOrderInternal fulfillmentOrder);

    /// <summary>
    /// Add guest message from order.
    /// </summary>
    /// <param name="guestMessage"></param>
    /// <param name="time"></param>
    void AddGuestMessage(int guestMessage, DateTimeOffset time);

    /// <summary>
    /// Add menu item to order.
    /// </summary>
    /// <param name="item"></param>
    void AddItem(IOrderItemInternal item);

    /// <summary>
    /// Mark order canceled.
    /// </summary>
    void Cancel(DateTimeOffset canceled, int? device, DateTimeOffset received);

    /// <summary>
    /// The print was captured.
    /// </summary>
    /// <param name="time"></param>
    void CapturePrint(DateTimeOffset time);

    /// <summary>
    /// Mark order complete.
    /// </summary>
    void Finish(DateTimeOffset finished, DateTimeOffset received);

    /// <summary>
    /// Mark order as fulfilled.
    /// </summary>
    void Fulfill(DateTimeOffset fulfilled, DateTimeOffset received);

    /// <summary>
    /// Get a component item by id.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    IOrderItemInternal GetComponent(Guid id);

    /// <summary>
    /// Returns a list of expo orders that match the given item id.
    /// </summary>
    List<IExpoOrderInternal> GetExpoOrdersByItem(Guid item);

    /// <summary>
    /// Get menu item by id.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    IOrderItemInternal GetItem(Guid id);

    /// <summary>
    /// Mark order ready for pickup.
    /// </summary>
    void Ready(DateTimeOffset ready, DateTimeOffset received);

    /// <summary>
    /// Recalls the order.
    /// </summary>
    void Recall(DateTimeOffset recalled, DateTimeOffset received);

    /// <summary>
    /// Mark order released.
    /// </summary>
    void Release(DateTimeOffset released, bool manual, DateTimeOffset received);

    /// <summary>
    /// Update expected timing, such as from Group Processing.
    /// </summary>
    void SetExpectedTimes(DateTimeOffset? release, DateTimeOffset? start, DateTimeOffset? finish, DateTimeOffset changed, DateTimeOffset received);

    /// <summary>
    /// Update rank.
    /// </summary>
    void SetRank(int rank, DateTimeOffset changed, DateTimeOffset received);

    /// <summary>
    /// Update table.
    /// </summary>
    void SetTable(string table, DateTimeOffset changed, DateTimeOffset received);

    /// <summary>
    /// Mark order started.
    /// </summary>
    void Start(DateTimeOffset started, DateTimeOffset received);

    /// <summary>
    /// Removes completed mark order complete.
    /// </summary>
    void Unfulfill(DateTimeOffset unfulfilledTime, DateTimeOffset received);
}
