/*
 * Creates a component calculator for one order item, given a calculation context and a logger.
 */
namespace Dorroza.State.Timing.Calculators;

using Dorroza.State;
using Dorroza.State.Timing;
using Microsoft.Extensions.Logging;

interface IComponentCalculatorFactory
{
    IComponentCalculator CreateCalculator(IOrderItem component, ICalculationContext context, ILogger logger);
}
