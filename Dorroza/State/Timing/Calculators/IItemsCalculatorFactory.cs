/*
 * Creates an items calculator over a read-only list of order items, given a context and a logger.
 */
namespace Dorroza.State.Timing.Calculators;

using Dorroza.State;
using Dorroza.State.Timing;
using Microsoft.Extensions.Logging;

interface IItemsCalculatorFactory
{
    IItemsCalculator CreateCalculator(IReadOnlyList<IOrderItem> items, ICalculationContext context, ILogger logger);
}
