/*
 * Item-level timing with stations, linked to its calculator, its item and its component
 * calculations; ToTiming returns an OrderItemTiming array.
 */
namespace Dorroza.State.Timing.Calculations;

using Dorroza.State;
using Dorroza.State.Timing.Calculators;

interface IItemCalculation : ITimeCalculationWithStations, ITimeCalculation
{
    IItemCalculator Calculator { get; }
    IEnumerable<IComponentCalculation> ComponentCalculations { get; }
    IOrderItem Item { get; }

    OrderItemTiming[] ToTiming(int? threshold);
}
