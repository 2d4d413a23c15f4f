/*
 * Wraps the item calculations for a set of items in one overall release, start and finish window.
 * ToTiming concatenates every item's component timings in item order.
 */
using Dorroza.State.Timing.Calculators;

namespace Dorroza.State.Timing.Calculations;

internal class ItemsCalculation : TimeCalculation, IItemsCalculation
{
    public ItemsCalculation(
        DateTimeOffset release,
        DateTimeOffset start,
        DateTimeOffset finish,
        IEnumerable<IItemCalculation> itemCalculations
    ) : base(release, start, finish)
    {
        ItemCalculations = itemCalculations;
    }

    public IEnumerable<IItemCalculation> ItemCalculations { get; }

    public OrderItemTiming[] ToTiming(int? threshold)
    {
        return ItemCalculations.SelectMany(i => i.ToTiming(threshold)).ToArray();
    }
}
