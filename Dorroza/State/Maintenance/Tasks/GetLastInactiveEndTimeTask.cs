/*
 * Finds the latest point before a cutoff at which state was quiet: the end of the newest ended day
 * part by which all earlier orders were finished, unchanged, printed and fulfilled. Day parts are
 * walked from newest to oldest while the event processor's lock is held. When none qualifies, or
 * none exist, the result falls back to the earliest known start, taken from the first day part or
 * first order, or to the cutoff itself when there are no orders and no day parts.
 */
using Dorroza.State.Eventing;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Maintenance.Tasks;

internal class GetLastInactiveEndTimeTask
{
    private readonly DateTimeOffset _startTime;

    private readonly IStateInternal _state;
    private readonly IEventProcessorInternal _eventProcessor;
    private readonly ILogger _logger;

    //--------------------------------------------------------------------------

    public GetLastInactiveEndTimeTask(DateTimeOffset startTime, IStateInternal state, IEventProcessorInternal eventProcessor, ILogger logger)
    {
        _eventProcessor = eventProcessor;
        _logger = logger;
        _startTime = startTime;
        _state = state;
    }

    //--------------------------------------------------------------------------

    internal DateTimeOffset Execute()
    {
        // Holding the event processor's lock object serializes the scan with other code that takes
        // the same lock.
        lock (_eventProcessor.LockObject)
        {
            return ExecuteCore();
        }
    }

    //--------------------------------------------------------------------------

    private bool AreActiveOrders(IReadOnlyList<IOrderInternal> orders, IDayPartInternal dayPart)
    {
        // The ! is justified only because ExecuteCore skips day parts that have not ended before
        // calling here.
        var time = dayPart.Ended!.Value;

        // Only orders created before the day part ended count; this includes orders from earlier
        // day parts, so an old unfinished order blocks every later day part.
        foreach (var order in orders.Where(i => i.Created < time))
        {
            if (!order.IsFinished)
            {
                _logger.LogDebug("Order {Order} not completed.", order.Id);
                return true;
            }

            // A finished order still blocks if it changed or was printed after the end, e.g. a day
            // part ending at 14:00 and a reprint at 14:05.
            if (order.ChangedTime > time || order.LastPrinted > time)
            {
                _logger.LogDebug("Order {Order} not completed within day part {DayPart}.", order.Id, dayPart.Id);
                return true;
            }

            // Fulfillment matters only for orders that have fulfillment orders and are not
            // canceled; such an order must be fulfilled no later than the end.
            if (order.HasFulfillmentOrders && !order.IsCanceled)
            {
                if (!order.IsFulfilled || order.FulfilledTime > time)
                {
                    _logger.LogDebug("Order {Order} not fulfilled within day part {DayPart}.", order.Id, dayPart.Id);
                    return true;
                }
            }
        }

        return false;
    }

    //--------------------------------------------------------------------------

    private DateTimeOffset ExecuteCore()
    {
        var dayParts = _state.GetDayParts();
        var orders = _state.GetOrdersInternal();

        // With no day parts the answer is the earliest order creation time, or the cutoff when
        // there are no orders either.
        if (dayParts.Count == 0)
        {
            if (orders.Count == 0)
            {
                return _startTime;
            }

            return GetFirstOrderCreated(orders);
        }

        // Newest start first, so the first day part that qualifies gives the latest inactive end.
        foreach (var dayPart in dayParts.OrderByDescending(i => i.Started))
        {
            if (dayPart.Ended is null)
            {
                _logger.LogDebug("Day Part {DayPart} not yet completed.", dayPart.Id);
                continue;
            }

            // A day part ending after the cutoff is skipped; one ending exactly at the cutoff is
            // still considered.
            if (dayPart.Ended > _startTime)
            {
                _logger.LogDebug("Day Part {DayPart} not completed before cutoff.", dayPart.Id);
                continue;
            }

            if (!AreActiveOrders(orders, dayPart))
            {
                return dayPart.Ended.Value;
            }
        }

        _logger.LogDebug("No period of inactivity found.");

        // Fallback when no day part qualifies: the earliest day part start, or the earlier of that
        // and the first order's creation time.
        var firstDayPart = dayParts.OrderBy(i => i.Started).First();

        if (orders.Count == 0)
        {
            return firstDayPart.Started;
        }

        // Example: a first day part started at 6 and a first order created at 5 give 5.
        return DateTimeOffsetHelper.Min(firstDayPart.Started, GetFirstOrderCreated(orders));
    }

    //--------------------------------------------------------------------------

    private static DateTimeOffset GetFirstOrderCreated(IEnumerable<IOrderInternal> orders)
        => orders.OrderBy(i => i.Created).First().Created;
}
