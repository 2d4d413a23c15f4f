/*
 * Station limits: a fixed maximum released count and a time-dependent maximum started count, both
 * of which OverflowIdentifier compares with summed quantities.
 */
namespace Dorroza.State.Timing.Stations;

interface IStationLimitsProvider
{
    int MaxReleased { get; }

    int GetMaxStarted(DateTimeOffset time);
}
