/*
 * Adjusts a mutable list of calculated orders in place and returns nothing.
 */
namespace Dorroza.State.Timing.Recalculation;

interface IRankAdjustor
{
    void Adjust(List<ICalculatedOrder> orders);
}
