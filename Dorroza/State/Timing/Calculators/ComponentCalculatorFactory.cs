/*
 * Creates a ComponentCalculator for each component and hands it the shared step calculator
 * factory; the new calculator builds its step calculators at once in its constructor.
 */
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Timing.Calculators;

internal class ComponentCalculatorFactory : IComponentCalculatorFactory
{
    private readonly IStepCalculatorFactory _stepCalculatorFactory;

    public ComponentCalculatorFactory(IStepCalculatorFactory stepCalculatorFactory)
    {
        _stepCalculatorFactory = stepCalculatorFactory;
    }

    public IComponentCalculator CreateCalculator(IOrderItem component, ICalculationContext context, ILogger logger)
    {
        return new ComponentCalculator(component, _stepCalculatorFactory, context, logger);
    }
}
