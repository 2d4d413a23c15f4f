/*
 * Timing that also lists the ids of the stations it uses.
 */
namespace Dorroza.State.Timing.Calculations;

interface ITimeCalculationWithStations : ITimeCalculation
{
    int[] Stations { get; }
}
