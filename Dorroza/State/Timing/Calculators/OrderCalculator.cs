/*
 * Schedules one order. It calculates item timings from the context's truncated current time and
 * passes the result to the order analyzer. When asked, it frees those reservations and retries
 * with the analyzer's new release and requested time. The analyzer can instead choose an earlier
 * calculation; then the current one is released and the earlier one restored. The result takes the
 * order's actual released and started times when they exist.
 */
using Dorroza.State.Timing.Analysis;
using Dorroza.State.Timing.Calculations;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Timing.Calculators;

internal class OrderCalculator : IOrderCalculatorInternal
{
    private readonly IOrderAnalyzer _analyzer;
    private readonly ICalculationContext _context;
    private readonly IItemsCalculator _itemsCalculator;
    private readonly ILogger _logger;
    private readonly IOrder _order;

    public ICalculationContext Context => _context;
    public IItemsCalculator ItemsCalculator => _itemsCalculator;
    public IOrder Order => _order;

    internal OrderCalculator(
        IOrder order,
        IItemsCalculatorFactory itemsCalculatorFactory,
        IOrderAnalyzer analyzer,
        ICalculationContext context,
        ILogger logger
    )
    {
        _analyzer = analyzer;
        _context = context;
        _itemsCalculator = itemsCalculatorFactory.CreateCalculator(order.Items, _context, logger);
        _logger = logger;
        _order = order;
    }

    public IOrderCalculation? Calculate(OrderCalculatorOptions options = OrderCalculatorOptions.None)
    {
        return CalculateInternal(options);
    }

    public IOrderCalculationInternal? CalculateInternal(OrderCalculatorOptions options = OrderCalculatorOptions.None)
    {
        IOrderCalculationInternal? orderCalculation = null;
        var releaseTime = _context.CurrentTimeTruncated;
        // Example: requested finish 17:00 with an early threshold of 30 minutes aims the
        // calculation at 16:30.
        var requestedTime = GetRequestedTime(_order, options);
        var otherResults = new List<OrderAnalyzerResult>();

        _logger.LogTrace("Calculating order {Order}.", _order.Id);

        do
        {
            var calculation = _itemsCalculator.Calculate(releaseTime, requestedTime);
            OrderAnalyzerResult? analyzerResult;

            // No schedulable items: an empty calculation spans the order's known release and
            // start, or now, and finishes now; the analyzer is skipped.
            if (calculation == null)
            {
                calculation = new ItemsCalculation(
                    _order.ReleasedTime ?? _context.CurrentTimeTruncated,
                    _order.StartedTime ?? _context.CurrentTimeTruncated,
                    _context.CurrentTimeTruncated,
                    []
                );

                analyzerResult = null;
            }
            else
            {
                analyzerResult = _analyzer.Analyze(releaseTime, requestedTime, calculation, otherResults);
            }

            if (analyzerResult?.Recalculate == true)
            {
                _logger.LogTrace("Recalculating order.");

                // Frees this attempt's reservations so the next pass does not compete with them.
                _itemsCalculator.Release(calculation);

                // NewEarliestRelease must be set whenever Recalculate is true, or .Value throws.
                releaseTime = analyzerResult.NewEarliestRelease!.Value;
                requestedTime = analyzerResult.NewRequestedTime;
                otherResults.Add(analyzerResult);
            }
            else
            {
                if (analyzerResult?.UsePriorCalculation == true)
                {
                    // The current reservations are freed before the chosen earlier calculation is
                    // restored.
                    _itemsCalculator.Release(calculation);

                    calculation = analyzerResult.Calculation!;

                    _itemsCalculator.Restore(calculation);
                }

                // Known actual release and start times take precedence over calculated ones;
                // finish is always calculated.
                orderCalculation = new OrderCalculation(
                    _order.ReleasedTime ?? calculation.Release,
                    _order.StartedTime ?? calculation.Start,
                    calculation.Finish,
                    calculation,
                    _order
                );
            }
        }
        while (orderCalculation == null);

        return orderCalculation;
    }

    public void Release(IOrderCalculationInternal calculation)
    {
        _logger.LogTrace("Releasing order {Order}.", _order.Id);

        _itemsCalculator.Release(calculation.ItemsCalculation);
    }

    public void Restore(IOrderCalculationInternal calculation)
    {
        _logger.LogTrace("Restoring order {Order}.", _order.Id);

        _itemsCalculator.Restore(calculation.ItemsCalculation);
    }

    /// <summary>
    /// Returns null when requested time is ignored or not set; otherwise returns the requested
    /// finish, moved earlier by EarlyThreshold when one is set.
    /// </summary>
    private static DateTimeOffset? GetRequestedTime(IOrder order, OrderCalculatorOptions options)
    {
        if (options.HasFlag(OrderCalculatorOptions.IgnoreRequestedTime))
        {
            return null;
        }
        else if (!order.RequestedFinishTime.HasValue)
        {
            return null;
        }
        else if (!order.EarlyThreshold.HasValue)
        {
            return order.RequestedFinishTime;
        }

        return order.RequestedFinishTime - order.EarlyThreshold;
    }
}
