/*
 * Recalculates timing for a sequence of orders and builds a priority-ordered list one order at a
 * time. Each order gets a calculator and a calculation; if calculating throws, the error is logged
 * and the order is skipped. The prioritizer then finds the order's position in the list built so
 * far, possibly replacing entries of impacted orders, and the order is inserted there. Each order
 * is weighed only against the orders before it in _orders, so input order affects the result. Once
 * all orders are placed, the rank adjustor rewrites ranks in list order.
 */
using Dorroza.Logging;
using Dorroza.State.Timing.Calculators;
using Dorroza.State.Timing.Calculations;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Timing.Recalculation;

internal class OrderRecalculator : IOrderRecalculator
{
    private readonly ICalculatedOrderFactory _calculatedOrderFactory;

    private readonly IOrderCalculatorFactoryInternal _calculatorFactory;

    private readonly ICalculationContext _context;

    private readonly ILogger _logger;

    private readonly IEnumerable<IOrder> _orders;

    private readonly IOrderPrioritizer _prioritizer;

    private readonly IRankAdjustor _rankAdjustor;

    public OrderRecalculator(IEnumerable<IOrder> orders, ICalculationContext context,
        IOrderPrioritizer prioritizer, IOrderCalculatorFactoryInternal calculatorFactory, ICalculatedOrderFactory calculatedOrderFactory,
        IRankAdjustor rankAdjustor, ILogger logger)
    {
        _calculatedOrderFactory = calculatedOrderFactory;
        _calculatorFactory = calculatorFactory;
        _context = context;
        _logger = logger;
        _orders = orders;
        _prioritizer = prioritizer;
        _rankAdjustor = rankAdjustor;
    }

    public IEnumerable<ICalculatedOrder> Execute()
    {
        List<ICalculatedOrder> calculatedOrders = [];

        foreach (IOrder order in _orders)
        {
            IOrderCalculatorInternal calculator = _calculatorFactory.CreateCalculator(order, _context);
            IOrderCalculationInternal calculation;

            try
            {
                // The cast is inside the try, so an InvalidCastException is logged and the order
                // skipped just like a calculation error.
                calculation = (IOrderCalculationInternal)calculator.Calculate();
            }
            catch (Exception ex)
            {
                _logger.LogAndReportError(ex, "Unexpected error calculating timing for order {OrderId}.", order.Id);
                // A skipped order is absent from the returned list.
                continue;
            }

            ICalculatedOrder calculatedOrder = _calculatedOrderFactory.Create(calculator, calculation);

            ValueTuple<ICalculatedOrder, int> position = _prioritizer.Execute(calculatedOrder, calculatedOrders);
            calculatedOrder = position.Item1;
            int index = position.Item2;

            // An index equal to Count appends; an index above Count throws
            // ArgumentOutOfRangeException.
            calculatedOrders.Insert(index, calculatedOrder);
        }

        _rankAdjustor.Adjust(calculatedOrders);
        return calculatedOrders;
    }
}
