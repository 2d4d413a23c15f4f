/*
 * Mutable holder for an optional release time and optional start and finish values.
 */
namespace Dorroza.State;

public class ExpectedTiming
{
    public DateTimeOffset? Release { get; set; }
    public int? Start { get; set; }
    public int? Finish { get; set; }
}
