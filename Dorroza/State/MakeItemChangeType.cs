namespace Dorroza.State;

/// <remarks>
/// The enum is part of Interface only, it is not serialized anywhere, however the values must match the "order_item_edit-type" enum table in the database.
/// </remarks>
public enum MakeItemChangeType
{
    /// <summary>
    /// Change to cancellation.
    /// </summary>
    Canceled,

    /// <summary>
    /// Change to the projected time this item will finish.
    /// </summary>
    ExpectedTiming,

    /// <summary>
    /// The item moved to the current step.
    /// </summary>
    IsCurrentStep,

    /// <summary>
    /// The rejection was acknowledged.
    /// </summary>
    RejectionAcknowledged,

    /// <summary>
    /// Change to the item being released from Backlog.
    /// </summary>
    Released,

    /// <summary>
    /// Change to the item status.
    /// </summary>
    Status
}
