using System;

namespace Dorroza.State;

/// <summary>
/// Internal production item with cancel and finish transitions. Cancel requires a device, while the
/// device for Finish is optional.
/// </summary>
internal interface IProductionItemInternal : IProductionItem, IStationItem, IStationItemModifierParent
{
    /// <summary>
    /// Internal access to order item.
    /// </summary>
    new IOrderItemInternal OrderItemInternal { get; }

    /// <summary>
    /// Event triggered when item is released.
    /// </summary>
    event Action<IProductionItemInternal>? ItemIsReleasedInternal;

    /// <summary>
    /// Cancels the item, recording the time and the device that canceled it.
    /// </summary>
    void Cancel(DateTimeOffset time, int device);
    /// <summary>
    /// Finishes the item. The finished time is the event time and received is the time the event
    /// arrived.
    /// </summary>
    void Finish(DateTimeOffset finished, int? device, DateTimeOffset received);
}
