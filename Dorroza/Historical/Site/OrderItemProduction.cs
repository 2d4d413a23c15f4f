using System;

namespace Dorroza.Historical.Site;
/// <summary>
/// Site specific
/// </summary>
public class OrderItemProduction
{
    /// <summary>
    /// The corresponding order item id.
    /// </summary>
    public Guid OrderItem { get; set; }
    /// <summary>
    /// Time the order item was canceled for making.
    /// </summary>
    public DateTimeOffset? CanceledTime { get; set; }
    /// <summary>
    /// The time the order item is expected to be finished.
    /// </summary>
    public DateTimeOffset ExpectedFinishTime { get; set; }
    /// <summary>
    /// The time the order item is expected to be designated for making.
    /// </summary>
    public DateTimeOffset ExpectedReleaseTime { get; set; }
    /// <summary>
    /// The time the order item is expected to start.
    /// </summary>
    public DateTimeOffset ExpectedStartTime { get; set; }
    /// <summary>
    /// The time the order item was completed.
    /// </summary>
    public DateTimeOffset? FinishedTime { get; set; }
    /// <summary>
    /// Indicates that the item was manually moved to a make time rather than by threshold rules.
    /// </summary>
    public bool ManuallyReleased { get; set; }
    /// <summary>
    /// Time the order item was designated for making. null for expeditor order items.
    /// </summary>
    public DateTimeOffset? ReleasedTime { get; set; }
    /// <summary>
    /// Time the order item should begin to be worked. 
    /// </summary>
    public DateTimeOffset? StartedTime { get; set; }
    /// <summary>
    /// The time the order item was syncronized to MongoDB.
    /// </summary>
    public DateTimeOffset SyncTime { get; set; }
}
