using System;

namespace Dorroza.State;

/// <summary>
/// Internal review mutators. Reject records the rejecting station, the reason and the time, while
/// Reset returns the review to its unreviewed state.
/// </summary>
internal interface IOrderItemReviewInternal : IOrderItemReview
{
    /// <summary>
    /// Marks the order as peer approved.
    /// </summary>
    void Approve();

    /// <summary>
    /// Marks the order as peer rejected.
    /// </summary>
    void Reject(int station, int? reason, DateTimeOffset time);

    /// <summary>
    /// Verify the order.
    /// </summary>
    void Reset();
}
