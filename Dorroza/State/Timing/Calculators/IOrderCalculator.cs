/*
 * Runs an order calculation. Options default to None.
 */
using Dorroza.State.Timing.Calculations;

namespace Dorroza.State.Timing.Calculators;

public interface IOrderCalculator
{
    IOrderCalculation Calculate(OrderCalculatorOptions options = OrderCalculatorOptions.None);
}
