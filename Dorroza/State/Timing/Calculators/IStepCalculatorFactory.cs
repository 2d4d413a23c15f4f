/*
 * Creates a step calculator for one order item step, given a context and a logger.
 */
namespace Dorroza.State.Timing.Calculators;

using Dorroza.State;
using Dorroza.State.Timing;
using Microsoft.Extensions.Logging;

interface IStepCalculatorFactory
{
    IStepCalculator CreateCalculator(IOrderItemStep step, ICalculationContext context, ILogger logger);
}
