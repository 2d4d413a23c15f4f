using System;

namespace Dorroza.State;

/// <summary>
/// Review outcome of an item. Reason, RejectingStation and RejectTime are nullable and only set
/// once the item has been rejected.
/// </summary>
public interface IOrderItemReview
{
    /// <summary>
    /// The item has been rejected before and released again.
    /// </summary>
    bool PreviouslyRejected { get; }

    /// <summary>
    /// Guest provided reason for rejection.
    /// </summary>
    int? Reason { get; }

    /// <summary>
    /// Station that rejected the item.
    /// </summary>
    int? RejectingStation { get; }

    /// <summary>
    /// Time the item was rejected.
    /// </summary>
    DateTimeOffset? RejectTime { get; }

    /// <summary>
    /// Review status of the item.
    /// </summary>
    OrderItemReviewStatus Status { get; }
}
