/*
 * Component-level timing with stations, linked to its calculator, its component and its step
 * calculations, and convertible to OrderItemTiming with an optional threshold.
 */
namespace Dorroza.State.Timing.Calculations;

using Dorroza.State;
using Dorroza.State.Timing.Calculators;

interface IComponentCalculation : ITimeCalculationWithStations, ITimeCalculation
{
    IComponentCalculator Calculator { get; }
    IOrderItem Component { get; }
    IEnumerable<IStepCalculation> StepCalculations { get; }

    OrderItemTiming ToTiming(int? threshold);
}
