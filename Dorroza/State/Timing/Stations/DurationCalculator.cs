/*
 * Returns the production item's own Duration in seconds unchanged.
 */
namespace Dorroza.State.Timing.Stations;

internal class DurationCalculator : IDurationCalculator
{
    public int Calculate(IProductionItem productionItem) => productionItem.Duration;
}
