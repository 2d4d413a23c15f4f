/*
 * Combined timing over item calculations, convertible to an OrderItemTiming array.
 */
namespace Dorroza.State.Timing.Calculations;

using Dorroza.State;

interface IItemsCalculation : ITimeCalculation
{
    IEnumerable<IItemCalculation> ItemCalculations { get; }

    OrderItemTiming[] ToTiming(int? threshold);
}
