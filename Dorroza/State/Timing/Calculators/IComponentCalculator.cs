/*
 * Computes a component calculation from an earliest release and an optional requested time,
 * exposes its step calculators, and offers Release and Restore, each taking such a calculation.
 */
namespace Dorroza.State.Timing.Calculators;

using Dorroza.State;
using Dorroza.State.Timing.Calculations;

interface IComponentCalculator
{
    IOrderItem Component { get; }
    IEnumerable<IStepCalculator> StepCalculators { get; }

    IComponentCalculation Calculate(DateTimeOffset earliestRelease, DateTimeOffset? requestedTime);
    void Release(IComponentCalculation calculation);
    void Restore(IComponentCalculation calculation);
}
