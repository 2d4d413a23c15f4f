/*
 * Computes a step calculation either from a finish plus an earliest release or from an earliest
 * release alone, and offers Release and Restore for its calculations.
 */
namespace Dorroza.State.Timing.Calculators;

using Dorroza.State;
using Dorroza.State.Timing.Calculations;

interface IStepCalculator
{
    IOrderItemStep Step { get; }

    IStepCalculation CalculateFromFinish(DateTimeOffset finish, DateTimeOffset earliestRelease);
    IStepCalculation CalculateFromRelease(DateTimeOffset earliestRelease);
    void Release(IStepCalculation calculation);
    void Restore(IStepCalculation stepCalculation);
}
