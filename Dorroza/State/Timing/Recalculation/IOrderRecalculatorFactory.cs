/*
 * Creates a recalculator for a set of orders and a calculation context.
 */
namespace Dorroza.State.Timing.Recalculation;

using Dorroza.State;

interface IOrderRecalculatorFactory
{
    IOrderRecalculator Create(IEnumerable<IOrder> orders, ICalculationContext context);
}
