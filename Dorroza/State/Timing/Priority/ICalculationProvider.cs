/*
 * Supplies the internal calculation to use for a given internal order calculator.
 */
namespace Dorroza.State.Timing.Priority;

using Dorroza.State.Timing;
using Dorroza.State.Timing.Calculations;
using Dorroza.State.Timing.Calculators;

interface ICalculationProvider
{
    IOrderCalculationInternal GetCalculation(IOrderCalculatorInternal calculator);
}
