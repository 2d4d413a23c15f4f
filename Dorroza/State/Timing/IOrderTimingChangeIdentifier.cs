namespace Dorroza.State.Timing;

using Dorroza.State;

/// <summary>
/// Represents a service that can identify orders that have changed timing.
/// </summary>
/// <remarks>This interface is typically used to determine which orders have undergone changes in their timing
/// information,  offering options to capture only those releasing soon or to track all changes comprehensively.
/// Implementations of this interface may provide flexibility in handling order timing updates, such as  focusing on
/// specific scenarios or capturing a broader set of changes.</remarks>
public interface IOrderTimingChangeIdentifier
{
    /// <summary>
    /// Identifies and retrieves the timing changes for orders based on the specified options.
    /// </summary>
    /// <param name="options">Specifies the behavior for identifying order timing changes. Use <see
    /// cref="OrderTimingChangeIdentifierOptions.CaptureReleasingSoon"/> to capture only orders that are nearing
    /// release, or <see cref="OrderTimingChangeIdentifierOptions.CaptureAll"/> to capture all changes. Defaults to <see
    /// cref="OrderTimingChangeIdentifierOptions.None"/>.</param>
    /// <returns>An array of <see cref="OrderTimingWithId"/> objects representing the detected timing changes.  If no changes
    /// are identified, an empty array is returned.</returns>
    OrderTimingWithId[] IdentifyChanges(OrderTimingChangeIdentifierOptions options = OrderTimingChangeIdentifierOptions.None);
}

/// <summary>
/// Specifies options for identifying changes in order timing.
/// </summary>
[Flags]
public enum OrderTimingChangeIdentifierOptions
{
    /// <summary>
    /// No options are specified. Indicates the absence of any order timing change identification or capture.
    /// </summary>
    None = 0,
    /// <summary>
    /// Indicates that only timing releases should be captured.
    /// </summary>
    CaptureReleasingSoon = 1,
    /// <summary>
    /// Specifies that all available data should be captured.
    /// </summary>
    CaptureAll = 2
}
