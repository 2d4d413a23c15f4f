/*
 * Builds calculated orders from a calculator and a calculation, optionally with an explicit array
 * of make station ids.
 */
namespace Dorroza.State.Timing;

using Dorroza.State.Timing.Calculations;
using Dorroza.State.Timing.Calculators;

interface ICalculatedOrderFactory
{
    ICalculatedOrder Create(IOrderCalculatorInternal calculator, IOrderCalculationInternal calculation);
    ICalculatedOrder Create(IOrderCalculatorInternal calculator, IOrderCalculationInternal calculation, int[] makeStations);
}
