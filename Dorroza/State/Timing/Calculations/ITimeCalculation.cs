/*
 * The shared timing shape: Total, which OverflowAligner adds as seconds, plus the release, start
 * and finish times.
 */
namespace Dorroza.State.Timing.Calculations;

interface ITimeCalculation
{
    int Total { get; }
    DateTimeOffset Release { get; }
    DateTimeOffset Start { get; }
    DateTimeOffset Finish { get; }
}
