/*
 * Base holder of a release, start and finish. Total is the whole seconds from release to finish,
 * truncated; e.g. 10:00:00 to 10:02:30.9 gives 150.
 */
namespace Dorroza.State.Timing.Calculations;

internal class TimeCalculation : ITimeCalculation
{
    public TimeCalculation(DateTimeOffset release, DateTimeOffset start, DateTimeOffset finish)
    {
        Total = (int)(finish - release).TotalSeconds;
        Release = release;
        Start = start;
        Finish = finish;
    }

    public int Total { get; }

    public DateTimeOffset Release { get; }

    public DateTimeOffset Start { get; }

    public DateTimeOffset Finish { get; }
}
