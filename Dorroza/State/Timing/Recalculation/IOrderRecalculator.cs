/*
 * Runs a recalculation that yields calculated orders.
 */
namespace Dorroza.State.Timing.Recalculation;

interface IOrderRecalculator
{
    IEnumerable<ICalculatedOrder> Execute();
}
