/*
 * Step-level timing at one station that carries the step, its calculator, a station reservation
 * and an expo flag, and converts to StationTiming.
 */
namespace Dorroza.State.Timing.Calculations;

using Dorroza.State;
using Dorroza.State.Timing.Calculators;
using Dorroza.State.Timing.Stations;

interface IStepCalculation : ITimeCalculation
{
    IStepCalculator Calculator { get; }
    bool IsExpo { get; }
    StationReservation Reservation { get; }
    int Station { get; }
    IOrderItemStep Step { get; }
    
    StationTiming ToTiming(int? threshold);
}
