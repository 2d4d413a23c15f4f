namespace Dorroza.State.Timing.Priority;

/// <summary>
/// Specifies the capabilities of the prioritizer.
/// </summary>
[Flags]
enum PriorityOptions
{
    /// <summary>
    /// No capabilities.
    /// </summary>
    None = 0,
    /// <summary>
    /// Assign a rank to the target order after evaluating.
    /// </summary>
    AssignRank = 1
}
