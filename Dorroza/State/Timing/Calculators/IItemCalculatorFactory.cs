/*
 * Creates an item calculator for one order item, given a context and a logger.
 */
namespace Dorroza.State.Timing.Calculators;

using Dorroza.State;
using Dorroza.State.Timing;
using Microsoft.Extensions.Logging;

interface IItemCalculatorFactory
{
    IItemCalculator CreateCalculator(IOrderItem item, ICalculationContext context, ILogger logger);
}
