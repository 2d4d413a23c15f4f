/*
 * Computes an integer duration for a production item.
 */
namespace Dorroza.State.Timing.Stations;

interface IDurationCalculator
{
    int Calculate(IProductionItem productionItem);
}
