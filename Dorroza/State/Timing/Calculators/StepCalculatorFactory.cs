/*
 * Creates a new StepCalculator for each step with the caller's context and logger, keeping no
 * state of its own.
 */
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Timing.Calculators;

internal class StepCalculatorFactory : IStepCalculatorFactory
{
    public IStepCalculator CreateCalculator(IOrderItemStep step, ICalculationContext context, ILogger logger)
    {
        return new StepCalculator(step, context, logger);
    }
}
