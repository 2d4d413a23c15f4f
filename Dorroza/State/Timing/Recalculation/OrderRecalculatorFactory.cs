/*
 * Creates an OrderRecalculator for a given set of orders and context, handing it the shared
 * prioritizer, calculator factory, calculated-order factory, rank adjustor and logger. The logger
 * is requested as ILogger<OrderRecalculator>, so its entries use that category even though the
 * recalculator stores it as a plain ILogger. A new recalculator is made per call, and each Execute
 * builds its own list.
 */
using Dorroza.State.Timing.Calculators;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Timing.Recalculation;

internal class OrderRecalculatorFactory : IOrderRecalculatorFactory
{
    private readonly ICalculatedOrderFactory _calculatedOrderFactory;

    private readonly IOrderCalculatorFactoryInternal _calculatorFactory;

    private readonly ILogger _logger;

    private readonly IOrderPrioritizer _prioritizer;

    private readonly IRankAdjustor _rankAdjustor;

    public OrderRecalculatorFactory(IOrderPrioritizer prioritizer, IOrderCalculatorFactoryInternal calculatorFactory,
        ICalculatedOrderFactory calculatedOrderFactory, IRankAdjustor rankAdjustor, ILogger<OrderRecalculator> logger)
    {
        _calculatedOrderFactory = calculatedOrderFactory;
        _calculatorFactory = calculatorFactory;
        _logger = logger;
        _prioritizer = prioritizer;
        _rankAdjustor = rankAdjustor;
    }

    public IOrderRecalculator Create(IEnumerable<IOrder> orders, ICalculationContext context)
    {
        return new OrderRecalculator(orders, context, _prioritizer, _calculatorFactory, _calculatedOrderFactory, _rankAdjustor, _logger);
    }
}
