/*
 * An internal order calculator that exposes its context, its items calculator and its order;
 * CalculateInternal takes options that default to None, and Release and Restore take its
 * calculations.
 */
namespace Dorroza.State.Timing.Calculators;

using Dorroza.State;
using Dorroza.State.Timing;
using Dorroza.State.Timing.Calculations;

interface IOrderCalculatorInternal : IOrderCalculator
{
    ICalculationContext Context { get; }
    IItemsCalculator ItemsCalculator { get; }
    IOrder Order { get; }

    IOrderCalculationInternal CalculateInternal(OrderCalculatorOptions options = OrderCalculatorOptions.None);
    void Release(IOrderCalculationInternal calculation);
    void Restore(IOrderCalculationInternal calculation);
}
