namespace Dorroza.State;

#nullable enable

/// <summary>
/// One step in an item's workflow. StationItem is null for steps that never carry an item.
/// </summary>
public interface IOrderItemStep
{
    /// <summary>
    /// Item at this step to operate upon.
    /// </summary>
    /// <remarks>
    /// Some steps never have an item, such as workflow steps for show time.
    /// </remarks>
    IStationItem? StationItem { get; }

    /// <summary>
    /// The type of station associated with the step.
    /// </summary>
    StationType StationType { get; }
}
