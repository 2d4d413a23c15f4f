/*
 * Computes an item calculation from an earliest release and an optional requested time, exposes
 * its component calculators, and offers Release and Restore for its calculations.
 */
namespace Dorroza.State.Timing.Calculators;

using Dorroza.State;
using Dorroza.State.Timing.Calculations;

interface IItemCalculator
{
    IEnumerable<IComponentCalculator> ComponentCalculators { get; }
    IOrderItem Item { get; }

    IItemCalculation Calculate(DateTimeOffset earliestRelease, DateTimeOffset? requestedTime);
    void Release(IItemCalculation calculation);
    void Restore(IItemCalculation calculation);
}
