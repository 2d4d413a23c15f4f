using System;
using System.Collections.Generic;

namespace Dorroza.State;

/// <summary>
/// Station configuration. When the station is closed, orders go to RerouteStation, and Capacity
/// limits how many items are released at once.
/// </summary>
public interface IStation
{
    /// <summary>
    /// Maximum released items at once.
    /// </summary>
    int? Capacity { get; }

    ///<summary>
    /// Override session data.
    /// </summary>
    IStationCapacityOverride CapacityOverride { get; }

    /// <summary>
    /// Capacity overrides.
    /// </summary>
    IReadOnlyList<IStationCapacityOverride> CapacityOverrides { get; }

    /// <summary>
    /// The station accepts input.
    /// </summary>
    bool IsOpen { get; }

    /// <summary>
    /// Station number.
    /// </summary>
    int Number { get; }

    /// <summary>
    /// Estimated amount of time the guest needs to start the station.
    /// </summary>
    int? ReactionTime { get; }

    /// <summary>
    /// Items released to the station.
    /// </summary>
    int? ReleasedItems { get; }

    /// <summary>
    /// The station to route orders to when this station is closed.
    /// </summary>
    int? RerouteStation { get; }

    /// <summary>
    /// Type of station.
    /// </summary>
    StationType Type { get; }

    /// <summary>
    /// Event triggered when capacity override data changes.
    /// </summary>
    event Action? CapacityOverrideChanged;

    /// <summary>
    /// Event triggered when the station closes or opens.
    /// </summary>
    event Action<bool>? IsOpenChanged;
}
