/*
 * Groups the component calculations of one order item. Stations is the distinct union of their
 * stations. ToTiming flattens each component's timing and drops components that report nothing, so
 * an unchanged item yields an empty array.
 */
using Dorroza.State.Timing.Calculators;

namespace Dorroza.State.Timing.Calculations;

internal class ItemCalculation : TimeCalculation, IItemCalculation
{
    public ItemCalculation(
        DateTimeOffset release,
        DateTimeOffset start,
        DateTimeOffset finish,
        IEnumerable<IComponentCalculation> componentCalculations,
        IOrderItem item,
        IItemCalculator calculator
    ) : base(release, start, finish)
    {
        Calculator = calculator;
        ComponentCalculations = componentCalculations;
        Item = item;
        // Distinct keeps the first occurrence of each station, in component order.
        Stations = [.. componentCalculations.SelectMany(i => i.Stations).Distinct()];
    }

    public IItemCalculator Calculator { get; }
    public IEnumerable<IComponentCalculation> ComponentCalculations { get; }
    public IOrderItem Item { get; }
    public int[] Stations { get; }

    public OrderItemTiming[] ToTiming(int? threshold)
    {
        return ComponentCalculations
            .Select(i => i.ToTiming(threshold))
            .Where(i => i != null)
            .Select(i => i!)
            .ToArray();
    }
}
