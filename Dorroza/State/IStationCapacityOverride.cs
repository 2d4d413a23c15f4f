using System;

namespace Dorroza.State;

/// <summary>
/// Capacity override for one session. It applies while Active is true, between Start and End.
/// </summary>
public interface IStationCapacityOverride
{
    /// <summary>
    /// Capacity type to override with, such as busy, rush.
    /// </summary>
    int CapacitySchedule { get; }

    /// <summary>
    /// Start time of the session.
    /// </summary>
    DateTimeOffset Start { get; }

    /// <summary>
    /// End time of the session.
    /// </summary>
    DateTimeOffset End { get; }

    /// <summary>
    /// Whether the session is active.
    /// </summary>
    bool Active { get; }

    /// <summary>
    /// Maximum released items at once.
    /// </summary>
    int Capacity { get; }
}
