/*
 * Builds calculated orders, working out the make stations when the caller does not pass them. The
 * lookup walks the calculator tree from items to components to steps, keeps steps whose station
 * type is Make and takes each one's station number.
 */
using Dorroza.State.Timing.Calculators;
using Calculations = Dorroza.State.Timing.Calculations;

namespace Dorroza.State.Timing;

/// <summary>
/// Default implementation of <see cref="ICalculatedOrderFactory"/>.
/// Constructs <see cref="CalculatedOrder"/> wrapper instances.
/// </summary>
internal class CalculatedOrderFactory : ICalculatedOrderFactory
{
    /// <inheritdoc/>
    public ICalculatedOrder Create(IOrderCalculatorInternal calculator, Calculations.IOrderCalculationInternal calculation)
    {
        // Stations come from the calculator tree here; the three-argument overload skips this walk
        // when the caller already has them.
        int[] makeStations = GetMakeStations(calculator);
        return Create(calculator, calculation, makeStations);
    }

    /// <inheritdoc/>
    public ICalculatedOrder Create(IOrderCalculatorInternal calculator, Calculations.IOrderCalculationInternal calculation, int[] makeStations)
    {
        return new CalculatedOrder(calculator, calculation, makeStations);
    }

    private static int[] GetMakeStations(IOrderCalculatorInternal calculator)
    {
        return GetMakeStations(calculator.ItemsCalculator);
    }

    private static int[] GetMakeStations(IItemsCalculator itemsCalculator)
    {
        // Duplicates across all items and components are removed only at this level, so a station
        // used by several steps appears once.
        return itemsCalculator.ItemCalculators.SelectMany(GetMakeStations).Distinct().ToArray();
    }

    private static IEnumerable<int> GetMakeStations(IItemCalculator itemCalculator)
    {
        return itemCalculator.ComponentCalculators.SelectMany(GetMakeStations);
    }

    private static IEnumerable<int> GetMakeStations(IComponentCalculator componentCalculator)
    {
        return componentCalculator.StepCalculators
                                  .Where(c => c.Step.StationType == StationType.Make)
                                  .Select(c => c.Step.StationItem.Station);
    }
}
