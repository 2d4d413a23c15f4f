/*
 * Builds order calculators. The public overload makes a fresh context for the given time, with a
 * set holding only this order's id. It then wraps the core calculator in a
 * PrioritizedOrderCalculator, passing this factory along. The internal overload reuses a caller's
 * context, so calculators created with one context share its station provider. Every core
 * calculator gets a new OrderAnalyzer and the factory's shared items factory and logger.
 */
using Dorroza.State.Timing.Analysis;
using Dorroza.State.Timing.Priority;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Timing.Calculators;

internal class OrderCalculatorFactory : IOrderCalculatorFactoryInternal
{
    private readonly ICalculatedOrderFactory _calculatedOrderFactory;
    private readonly ICalculationContextFactory _contextFactory;
    private readonly IItemsCalculatorFactory _itemsCalculatorFactory;
    private readonly ILogger _logger;
    private readonly IOrderListFactory _orderListFactory;
    private readonly IServiceProvider _serviceProvider;

    public OrderCalculatorFactory(
        IItemsCalculatorFactory itemsCalculatorFactory,
        ICalculationContextFactory contextFactory,
        ICalculatedOrderFactory calculatedOrderFactory,
        IOrderListFactory orderListFactory,
        IServiceProvider serviceProvider,
        ILogger<OrderCalculator> logger
    )
    {
        _calculatedOrderFactory = calculatedOrderFactory;
        _contextFactory = contextFactory;
        _itemsCalculatorFactory = itemsCalculatorFactory;
        _logger = logger;
        _orderListFactory = orderListFactory;
        _serviceProvider = serviceProvider;
    }

    public IOrderCalculator CreateCalculator(IOrder order, DateTimeOffset currentTime)
    {
        var context = _contextFactory.CreateContext(currentTime, new HashSet<Guid> { order.Id });
        var calculator = CreateCalculatorCore(order, context);
        var orderCalculator =
            new Priority.PrioritizedOrderCalculator(calculator, _calculatedOrderFactory, this, _orderListFactory, _serviceProvider);

        return orderCalculator;
    }

    public IOrderCalculatorInternal CreateCalculator(IOrder order, ICalculationContext context)
    {
        return CreateCalculatorCore(order, context);
    }

    private OrderCalculator CreateCalculatorCore(IOrder order, ICalculationContext context)
    {
        // A new analyzer per calculator, so no analyzer instance is shared between orders.
        var analyzer = new OrderAnalyzer();

        return new OrderCalculator(order, _itemsCalculatorFactory, analyzer, context, _logger);
    }
}
