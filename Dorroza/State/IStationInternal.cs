namespace Dorroza.State;

/// <summary>
/// Internal station mutators. Close takes the reroute target, and capacity overrides are keyed by
/// their capacity schedule.
/// </summary>
internal interface IStationInternal : IStation
{
    /// <summary>
    /// Adds an override to the station.
    /// </summary>
    void AddCapacityOverride(IStationCapacityOverride @override);

    /// <summary>
    /// Closes the station and routes its work to rerouteStation.
    /// </summary>
    void Close(int rerouteStation);

    /// <summary>
    /// Gets the override registered for the given capacity schedule.
    /// </summary>
    IStationCapacityOverride GetCapacityOverride(int capacitySchedule);

    /// <summary>
    /// Reopens the station.
    /// </summary>
    void Open();

    /// <summary>
    /// Removes an override from the station.
    /// </summary>
    void RemoveCapacityOverride(int capacitySchedule);

    /// <summary>
    /// Update capacity setting for production forecast.
    /// </summary>
    void SetCapacity(int? capacity);

    /// <summary>
    /// Update reaction time setting for production forecast.
    /// </summary>
    void SetReactionTime(int? reactionTime);

    /// <summary>
    /// Update released time setting for production forecast.
    /// </summary>
    void SetReleasedItems(int? releasedItems);

    /// <summary>
    /// Update stations.
    /// </summary>
    void SetType(StationType type);
}
