/*
 * Pairs a calculation with the Release and Finish it should be recalculated toward; analyzer
 * results compare recalculations by Release only.
 */
using Dorroza.State.Timing.Calculations;

namespace Dorroza.State.Timing.Analysis;

internal class Recalculation<T> where T : ITimeCalculation
{
    public Recalculation(T calculation, DateTimeOffset release, DateTimeOffset finish)
    {
        Calculation = calculation;
        Finish = finish;
        Release = release;
    }

    internal T Calculation { get; }

    internal DateTimeOffset Finish { get; }

    internal DateTimeOffset Release { get; }
}
