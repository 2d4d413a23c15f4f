using Dorroza.State.Eventing;

namespace Dorroza.State.Services;

/// <summary>
/// Provides a summary of the state.
/// </summary>
public class StateSummary
{
    /// <summary>
    /// Gets the count of events.
    /// </summary>
    public int EventCount { get; internal set; }

    /// <summary>
    /// Gets the number of ignored events.
    /// </summary>
    public int IgnoredEventCount { get; internal set; }

    /// <summary>
    /// Gets the last event identifier.
    /// </summary>
    public EventIdentifier LastEventIdentifier { get; internal set; }

    /// <summary>
    /// Gets the last event time.
    /// </summary>
    public DateTimeOffset? LastEventTime { get; internal set; }

    /// <summary>
    /// Gets the offset.
    /// </summary>
    public DateTimeOffset Offset { get; internal set; }
}
