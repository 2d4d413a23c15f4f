/*
 * Holds one analyzer outcome: either a list of calculations to recalculate, with Recalculate true
 * and the times left at default, or final Release, Start and Finish times, with Recalculate false
 * and a null list.
 */
using Dorroza.State.Timing.Calculations;

namespace Dorroza.State.Timing.Analysis;

internal abstract class AnalyzerResult<T>
{
    internal DateTimeOffset Finish { get; }

    internal bool Recalculate { get; }

    internal DateTimeOffset Release { get; }

    internal DateTimeOffset Start { get; }

    internal List<T> ToRecalculate { get; }

    internal AnalyzerResult(List<T> toRecalculate)
    {
        Recalculate = true;
        ToRecalculate = toRecalculate;
    }

    internal AnalyzerResult(DateTimeOffset release, DateTimeOffset start, DateTimeOffset finish)
    {
        Release = release;
        Start = start;
        Finish = finish;
    }
}
