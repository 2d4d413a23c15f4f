using System;

namespace Dorroza.State;

/// <summary>
/// Internal metrics updaters. UpdateMakeItemMetrics and UpdateOrderMetrics add a sample when add is
/// true.
/// </summary>
internal interface IStationMetricsInternal : IStationMetrics
{
    /// <summary>
    /// Metrics are based on rolling averages that update automatically. Placeholder are averages aggregating across all stations.
    /// </summary>
    bool IsPlaceholder { get; }

    /// <summary>
    /// Recomputes capacity from the in-progress count at the given time.
    /// </summary>
    void UpdateCapacity(int inProgressCount, DateTimeOffset currentTime);
    /// <summary>
    /// Adjusts make-item accuracy for the rejected item.
    /// </summary>
    void UpdateMakeItemAccuracyForRejection(Guid rejectedItem);

    /// <summary>
    /// Update metrics based on production. This method uses the simple moving average (SMA) to calculate the average duration.
    /// </summary>
    void UpdateMakeItemMetrics(int duration, int predictedDuration, bool add);

    /// <summary>
    /// Update metrics based on production. This method uses the simple moving average (SMA) to calculate the average duration.
    /// </summary>
    void UpdateOrderMetrics(int duration, int predictedDuration, bool add);

    /// <summary>
    /// Update reaction time. This method uses the simple moving average (SMA) to calculate the average duration.
    /// </summary>
    void UpdateReactionTime(int reactionTime);
}
