/*
 * Calculates one order and then asks the priority service whether it can move ahead of other open
 * orders. The calculator's own result is wrapped as a calculated order. A list provider is then
 * built over the other open orders in state, and Evaluate runs with AssignRank. If the service
 * prioritizes the order, the strategy's calculation is returned with Recalculate set. Otherwise
 * the original calculation is returned, and the service has already written a rank into it.
 */
using Dorroza.State.Timing.Calculations;
using Dorroza.State.Timing.Calculators;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.State.Timing.Priority;

internal class PrioritizedOrderCalculator : IOrderCalculator
{
    private IServiceProvider _serviceProvider;

    private readonly ICalculatedOrderFactory _calculatedOrderFactory;

    private readonly IOrderCalculatorInternal _calculator;

    private readonly IOrderCalculatorFactoryInternal _calculatorFactory;

    private readonly IOrderListFactory _orderListFactory;

    public PrioritizedOrderCalculator(IOrderCalculatorInternal calculator,
        ICalculatedOrderFactory calculatedOrderFactory, IOrderCalculatorFactoryInternal calculatorFactory,
        IOrderListFactory orderListFactory, IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
        _calculatedOrderFactory = calculatedOrderFactory;
        _calculator = calculator;
        _calculatorFactory = calculatorFactory;
        _orderListFactory = orderListFactory;
    }

    public IOrderCalculation Calculate(OrderCalculatorOptions options = OrderCalculatorOptions.None)
    {
        IOrderCalculationInternal calculation = _calculator.CalculateInternal(options);
        ICalculatedOrder calculatedOrder = _calculatedOrderFactory.Create(_calculator, calculation);

        // IState and IPriorityService are resolved from the service provider on every call rather
        // than taken in the constructor.
        IState state = _serviceProvider.GetRequiredService<IState>();
        CalculationProvider calculationProvider = new CalculationProvider();
        // A new provider is created per call, so its cached list lives only for this single
        // evaluation.
        CalculateOrderListProvider orderListProvider = new CalculateOrderListProvider(calculatedOrder, _calculator.Context, state, _calculatorFactory, calculationProvider, _calculatedOrderFactory, _orderListFactory);

        IPriorityService priorityService = _serviceProvider.GetRequiredService<IPriorityService>();

        // Priority 
        PriorityResult priority = priorityService.Evaluate(calculatedOrder, orderListProvider, PriorityOptions.AssignRank);
        if(priority.Prioritized)
        {
            IOrderCalculationInternal prioritizedCalculation = priority.Calculation!;
            // Recalculate is set only on the prioritized result; the unprioritized calculation is
            // returned unchanged apart from its rank.
            prioritizedCalculation.Recalculate = true;

            return prioritizedCalculation;
        }

        return calculation;
    }
}
