using System;
using System.Collections.Generic;

namespace Dorroza.State;

#nullable enable

/// <summary>
/// Live order as seen by display, printing and timing services. Times come in three forms: Initial*
/// is fixed at creation, Expected* is recalculated, and the plain times record actual events.
/// Threshold overrides take precedence over station configuration when they are set.
/// </summary>
public interface IOrder
{
    /// <summary>
    /// Client application that submitted the order.
    /// </summary>
    Guid? Application { get; }

    /// <summary>
    /// Automation times for the order. FinishTime is the only one that is not nullable.
    /// </summary>
    IOrderAutomation Automation { get; }

    /// <summary>
    /// Time the order was canceled. Used by main display for autoclear.
    /// </summary>
    DateTimeOffset? CanceledTime { get; }

    /// <summary>
    /// Name of the channel the order was submitted on (Ex: FOH, QSR, Drive-Through).
    /// </summary>
    string? ChannelName { get; }

    /// <summary>
    /// Number of the channel the order was submitted on (each FOH might be unique).
    /// </summary>
    int? ChannelNumber { get; }

    /// <summary>
    /// Time order was modified.
    /// </summary>
    DateTimeOffset ChangedTime { get; }

    /// <summary>
    /// Time Order was created.
    /// </summary>
    DateTimeOffset Created { get; }

    /// <summary>
    /// Number used to identify destination. Goes to main display and printer. As opposed to Destination, which is only used for notifications.
    /// </summary>
    int? DestinationNumber { get; }

    /// <summary>
    /// Human readable name used to identify destination.
    /// </summary>
    string? DestinationName { get; }

    /// <summary>
    /// Time of last update to details like name. 
    /// </summary>
    public DateTimeOffset? DetailsChangedTime { get; }

    /// <summary>
    /// Time of the last sync of Details.
    /// </summary>
    public DateTimeOffset? DetailsSyncTime { get; }

    /// <summary>
    /// Amount of time prior to the expected job order release of item that should be neither earlier nor later. Overrides station configuration.
    /// </summary>
    /// <remarks>
    /// Used to manage timing warnings for guest timing and prompt the customer to wait.
    /// </remarks>
    TimeSpan? EarlyThreshold { get; }

    /// <summary>
    /// Name of employee that keyed the order.
    /// </summary>
    string? Employee { get; }

    /// <summary>
    /// The projected time the order (first item) will be completed and ready for the guest.
    /// </summary>
    DateTimeOffset ExpectedFinishTime { get; }

    /// <summary>
    /// The projected time the order (first item) should be released out of orders to the kitchen.
    /// </summary>
    DateTimeOffset ExpectedReleaseTime { get; }

    /// <summary>
    /// The projected time the order (first item) will be started in the kitchen.
    /// </summary>
    DateTimeOffset ExpectedStartTime { get; }

    /// <summary>
    /// Expo-only items.
    /// </summary>
    IReadOnlyList<IExpoOrder> ExpoOrders { get; }

    /// <summary>
    /// Not a standard entity property, enables custom data to be stored. Expected to be used for station specific things like scheduling or score that should be neither estimated or overridden.
    /// </summary>
    IReadOnlyDictionary<string, string>? ExtendedData { get; }

    /// <summary>
    /// Count of items at the final production step in the order.
    /// </summary>
    int FinishCount { get; }

    /// <summary>
    /// Time order was completed (was at final step).
    /// </summary>
    DateTimeOffset? FinishedTime { get; }

    /// <summary>
    /// Count of fulfillments in the order.
    /// </summary>
    int FulfilledCount { get; }

    /// <summary>
    /// Time order was completed by fulfillment.
    /// </summary>
    DateTimeOffset? FulfilledTime { get; }

    /// <summary>
    /// Guest messages attached to the order.
    /// </summary>
    IReadOnlyList<IGuestMessage> GuestMessages { get; }

    /// <summary>
    /// BPU generated unique id.
    /// </summary>
    Guid Id { get; }

    /// <summary>
    /// Id used to identify order, could be  transaction ID, or ID from order provider.
    /// </summary>
    string? IntegrationOrderId { get; }

    /// <summary>
    /// Expected Finish at the time the order was created.
    /// </summary>
    DateTimeOffset InitialExpectedFinishTime { get; }

    /// <summary>
    /// Initial Expected Release at the time the order was created.
    /// </summary>
    DateTimeOffset InitialExpectedReleaseTime { get; }

    /// <summary>
    /// Initial Expected Start at the time the order was created.
    /// </summary>
    DateTimeOffset InitialExpectedStartTime { get; }

    /// <summary>
    /// All items have been canceled.
    /// </summary>
    bool IsCanceled { get; }

    /// <summary>
    /// All station items have been finished or ondemand finish.
    /// </summary>
    bool IsFinished { get; }

    /// <summary>
    /// Order is ready for the guest.
    /// </summary>
    public bool IsReady { get; }

    /// <summary>
    /// All items in the order have been released.
    /// </summary>
    bool IsReleased { get; }

    /// <summary>
    /// Any of the items have been started.
    /// </summary>
    bool IsStarted { get; }

    /// <summary>
    /// Collection of menu items.
    /// </summary>
    IReadOnlyList<IOrderItem> Items { get; }

    /// <summary>
    /// Delay time before the order is considered late. Overrides station configuration.
    /// </summary>
    /// <remarks>
    /// Used to manage advance orders and group processing.
    /// </remarks>
    TimeSpan? LateThreshold { get; }

    /// <summary>
    /// The order was manually released (not automatic).
    /// </summary>
    bool ManuallyReleased { get; }

    /// <summary>
    /// Human readable name used to identify order.
    /// </summary>
    string? Name { get; }

    /// <summary>
    /// Contact number used to identify the user for reach out. Could be guest phone or table-side.
    /// </summary>
    string? Phone { get; }

    /// <summary>
    /// Value used to manually prioritize order overriding rank. Higher values are given higher priority.
    /// </summary>
    int? Priority { get; }

    /// <summary>
    /// Ready can require production sync time from a third press, this the time it was last synced.
    /// </summary>
    DateTimeOffset? ProductionSyncTime { get; }

    /// <summary>
    /// Sort logic for position in the queue at time of new/sync. Updated by production.
    /// </summary>
    int Rank { get; }

    /// <summary>
    /// Time order was able to be picked up by guest. Can be used for main display shelf state.
    /// </summary>
    /// <remarks>
    /// Order is auto-cleared once picked up. Some providers require confirmation of delivery.
    /// </remarks>
    DateTimeOffset? ReadyTime { get; }

    /// <summary>
    /// Time order was released to production.
    /// </summary>
    /// <remarks>
    /// Used for managing timing, position and sending to the main display.
    /// </remarks>
    DateTimeOffset? ReleasedTime { get; }

    /// <summary>
    /// Requested time/interval for the order to be made production.
    /// </summary>
    /// <remarks>
    /// Used to calculate late/early/target for the order.
    /// </remarks>
    DateTimeOffset? RequestedFinishTime { get; }

    /// <summary>
    /// Send attached guest messages to notification provider.
    /// </summary>
    bool SendGuestNotifications { get; }

    /// <summary>
    /// Source system that originated the order (ex: Olo-v2, QSR-kiosk). Format is ApplicationId/Version/Source such as: Olo-v2/2.0/foh-1.
    /// </summary>
    string? SourceChannelId { get; }

    /// <summary>
    /// Name of source system that originated the order.
    /// </summary>
    string? SourceChannelName { get; }

    /// <summary>
    ///  Source device identifier
    /// </summary>
    string? SourceDeviceId { get; }

    /// <summary>
    /// Id used to merge update to order from client.
    /// </summary>
    string? SourceId { get; }

    /// <summary>
    /// Time order was started.
    /// </summary>
    DateTimeOffset? StartedTime { get; }

    /// <summary>
    /// Time of last update.
    /// </summary>
    DateTimeOffset SyncTime { get; }

    /// <summary>
    /// Lookup location used to identify destination in table service.
    /// </summary>
    string? Table { get; }

    /// <summary>
    /// Duration prior to late that the system guest tries to make within. Overrides station configuration .
    /// </summary>
    /// <remarks>
    /// Used to manage timing warnings for guest timing.
    /// </remarks>
    TimeSpan? TargetThreshold { get; }

    /// <summary>
    /// Order requested being made later rather than immediately.
    /// </summary>
    /// <remarks>
    /// Used for metrics for in-time.
    /// </remarks>
    bool WasAdvanceOrder { get; }
}
