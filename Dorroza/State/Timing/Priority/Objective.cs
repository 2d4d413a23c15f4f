namespace Dorroza.State.Timing.Priority;

/// <summary>
/// Specifies the objective to use when comparing priorities.
/// </summary>
public enum Objective
{
    /// <summary>
    /// Use the natural priority with asap items ignoring target time.
    /// </summary>
    AsapUntargeted,
    /// <summary>
    /// Use the natural priority with asap items using target time for
    /// priority, if available.
    /// </summary>
    TargetTime
}
