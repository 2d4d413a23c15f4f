namespace Dorroza.State;

/// <summary>
/// Internal fulfillment item. It carries its own make status separate from the order item, so
/// setting the status or station here changes only this fulfillment's view.
/// </summary>
internal interface IFulfillmentItemInternal : IFulfillmentItem, IStationItem, IStationItemModifierParent
{
    /// <summary>
    /// Reference to parent fulfillment order.
    /// </summary>
    IFulfillmentOrderInternal FulfillmentOrder { get; }

    /// <summary>
    /// Item has been canceled.
    /// </summary>
    bool IsCanceled { get; }

    /// <summary>
    /// Gets the current state of the fulfillment item used in the kitchen production process. 
    /// </summary>
    Status MakeStatus { get; }

    /// <summary>
    /// Cancel the fulfillment.
    /// </summary>
    void Cancel();

    /// <summary>
    /// Sets the production status of this fulfillment item. Status has three values: Backlog,
    /// InProgress and Finished.
    /// </summary>
    void SetMakeStatus(Status status);

    /// <summary>
    /// Update station that the order was released to.
    /// </summary>
    /// <param name="station"></param>
    void SetStation(int toStation);
}
