/*
 * Computes one combined calculation for several items, exposes its item calculators, and offers
 * Release and Restore for its calculations.
 */
namespace Dorroza.State.Timing.Calculators;

using Dorroza.State.Timing.Calculations;

interface IItemsCalculator
{
    IEnumerable<IItemCalculator> ItemCalculators { get; }

    IItemsCalculation Calculate(DateTimeOffset earliestRelease, DateTimeOffset? requestedTime);
    void Release(IItemsCalculation calculation);
    void Restore(IItemsCalculation calculation);
}
