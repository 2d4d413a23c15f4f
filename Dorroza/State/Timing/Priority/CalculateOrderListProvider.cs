/*
 * Builds the list of other open orders that a target order is weighed against during
 * prioritization. It takes every order from state that is not finished, not canceled and not the
 * target, sorts them by ascending rank, and wraps each in a calculated order whose timing is read
 * from stored times. CreateOrderList caches the built list together with the target it was built
 * for. _target and _context are set only in the constructor, so every call after the first returns
 * the cached list.
 */
using Dorroza.State.Timing.Calculations;
using Dorroza.State.Timing.Calculators;

namespace Dorroza.State.Timing.Priority;

internal class CalculateOrderListProvider : IOrderListProvider
{
    private ICalculatedOrder _target;

    private ICalculationContext _context;

    private ICalculatedOrder? _cacheTarget;

    private IOrderList? _cacheList;

    private readonly ICalculatedOrderFactory _calculatedOrderFactory;

    private readonly IOrderCalculatorFactoryInternal _calculatorFactory;

    private readonly ICalculationProvider _calculationProvider;

    private readonly IOrderListFactory _orderListFactory;

    private readonly IState _state;

    public CalculateOrderListProvider(ICalculatedOrder target, ICalculationContext context, IState state, IOrderCalculatorFactoryInternal calculatorFactory,
        ICalculationProvider calculationProvider, ICalculatedOrderFactory calculatedOrderFactory, IOrderListFactory orderListFactory)
    {
        _target = target;
        _context = context;
        _calculatedOrderFactory = calculatedOrderFactory;
        _calculatorFactory = calculatorFactory;
        _calculationProvider = calculationProvider;
        _orderListFactory = orderListFactory;
        _state = state;
    }

    public IOrderList CreateOrderList()
    {
        // Interface-typed operands compare by reference here, so a hit needs the very same target
        // instance as the previous build.
        if(_target == _cacheTarget)
        {
            // Reset puts the cursor back on the last element, so a reused list starts from the
            // same position as a freshly built one.
            _cacheList!.Reset();
            return _cacheList;
        }

        _cacheList = BuildOrderList(_target, _context);
        _cacheTarget = _target;
        return _cacheList;
    }

    private IOrderList BuildOrderList(ICalculatedOrder target, ICalculationContext context)
    {
        // The target is excluded by order id so it is never compared against itself; ascending
        // rank puts the lowest rank first, and OrderList's cursor begins at the highest-rank end.
        IOrderedEnumerable<IOrder> orders = _state.GetOrders()
            .Where(o => !o.IsFinished && !o.IsCanceled && o.Id != target.Order.Id)
            .OrderBy(o => o.Rank);

        List<ICalculatedOrder> calculatedOrders = [];

        IOrderCalculation targetCalculation = target.Calculation;

        foreach (IOrder order in orders)
        {
            // Each order gets a new calculator that shares this provider's context.
            IOrderCalculatorInternal calculator = _calculatorFactory.CreateCalculator(order, context);

            // The calculation is assembled from the times already stored on the order, not
            // recomputed by the calculator.
            IOrderCalculationInternal calculation = _calculationProvider.GetCalculation(calculator);
            ICalculatedOrder calculatedOrder = _calculatedOrderFactory.Create(calculator, calculation);

            calculatedOrders.Add(calculatedOrder);
        }

        return _orderListFactory.Create(calculatedOrders);
    }
}
