using System;

namespace Dorroza.Historical.Site;
/// <summary>
/// Site specific
/// </summary>
public class OrderProduction
{
    /// <summary>
    /// The corresponding order id.
    /// </summary>
    public Guid Order { get; set; }
    /// <summary>
    /// Time the order was canceled for making.
    /// </summary>
    public DateTimeOffset? CanceledTime { get; set; }
    /// <summary>
    /// The last time any production data was changed.
    /// </summary>
    public DateTimeOffset ChangedTime { get; set; }
    /// <summary>
    /// The time the order is expected to be completely finished by the last station.
    /// </summary>
    public DateTimeOffset ExpectedFinishTime { get; set; }
    /// <summary>
    /// The time the order is expected to be designated for making.
    /// </summary>
    public DateTimeOffset ExpectedReleaseTime { get; set; }
    /// <summary>
    /// The time the order is expected to start.
    /// </summary>
    public DateTimeOffset ExpectedStartTime { get; set; }
    /// <summary>
    /// The time the order item was completed.
    /// </summary>
    public DateTimeOffset? FinishedTime { get; set; }
    /// <summary>
    /// Indicates that the order was manually moved to a release time rather than by threshold rules.
    /// </summary>
    public bool ManuallyReleased { get; set; }
    /// <summary>
    /// Indicates the time the expeditor received the notication to make or start making an order.  
    /// This can be used to tell delays in the KDS system from problems on the expeditor or make sides.
    /// </summary>
    public DateTimeOffset? ReadyTime { get; set; }
    /// <summary>
    /// Time the order was designated for making. null for expeditor orders.
    /// </summary>
    public DateTimeOffset? ReleasedTime { get; set; }
    /// <summary>
    /// Time the order was received by the expeditor.
    /// </summary>
    public DateTimeOffset? FulfilledTime { get; set; }
    /// <summary>
    /// Time the order should begin to be worked. 
    /// </summary>
    public DateTimeOffset? StartedTime { get; set; }
    /// <summary>
    /// The time the order was syncronized to MongoDB.
    /// </summary>
    public DateTimeOffset SyncTime { get; set; }
}
