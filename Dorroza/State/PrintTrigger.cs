namespace Dorroza.State;

/// <summary>
/// Identifies point in workflow to print.
/// </summary>
public enum PrintTrigger
{
    /// <summary>
    /// The item should not be printed.
    /// </summary>
    None,

    /// <summary>
    /// The item should be printed when the item (star) button is pressed.
    /// </summary>
    Start,

    /// <summary>
    /// The item should be printed when the item (finish) button is pressed.
    /// </summary>
    Finish,

    /// <summary>
    /// The item should be printed when the item (star) transitions from release to in-progress.
    /// </summary>
    Release
}
