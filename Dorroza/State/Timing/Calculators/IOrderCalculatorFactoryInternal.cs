/*
 * Extends the order calculator factory with an internal calculator built from an order and a
 * calculation context.
 */
namespace Dorroza.State.Timing.Calculators;

using Dorroza.State;
using Dorroza.State.Timing;

interface IOrderCalculatorFactoryInternal : IOrderCalculatorFactory
{
    IOrderCalculatorInternal CreateCalculator(IOrder order, ICalculationContext context);
}
