using System;

namespace Dorroza.State;

/// <summary>
/// Per-station metrics. All values are nullable and stay null until there is data.
/// </summary>
public interface IStationMetrics
{
    /// <summary>
    /// Averages and on-time values. Each property has a matching Changed event below.
    /// </summary>
    int? AverageOrderDuration { get; }
    int? AverageMakeItemDuration { get; }
    int? AverageReactionTime { get; }
    int? MakeItemAverageOnTime { get; }
    int? AverageOrderOnTime { get; }
    int? MakeItemAccuracy { get; }
    int? Capacity { get; }
    int? AverageCapacity { get; }

    /// <summary>
    /// The station number to whom the metrics apply.
    /// </summary>
    int Station { get; }

    /// <summary>
    /// Raised with the new value when the matching metric changes.
    /// </summary>
    event Action<int>? AverageOrderDurationChanged;
    event Action<int>? AverageMakeItemDurationChanged;
    event Action<int>? AverageReactionTimeChanged;
    event Action<int>? MakeItemAverageOnTimeChanged;
    event Action<int>? AverageOrderOnTimeChanged;
    event Action<int>? MakeItemAccuracyChanged;

    /// <summary>
    /// Target is determined in part by real-time data like the age of the last deal, and done-items. With rolling averages giving perspective for capacity, reaction time, etc.
    /// </summary>
    event Action<int>? CapacityChanged;

    /// <summary>
    /// Average number of items being made per hour.
    /// </summary>
    event Action<int>? AverageCapacityChanged;
}
