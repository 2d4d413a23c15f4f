/*
 * Holds an order's computed timing over its items and turns it into OrderTiming objects. With no
 * threshold, the full timing is produced. With a threshold, only what differs from the order's
 * stored expected values is produced, or null when nothing changed enough. Start and Finish are
 * sent as seconds after Release.
 */
using Dorroza.State.Timing.Analysis;

namespace Dorroza.State.Timing.Calculations;

internal class OrderCalculation : TimeCalculation, IOrderCalculationInternal
{
    private readonly IOrder _order;

    public OrderCalculation(
        DateTimeOffset release,
        DateTimeOffset start,
        DateTimeOffset finish,
        IItemsCalculation itemsCalculation,
        IOrder order
    ) : base(release, start, finish)
    {
        ItemsCalculation = itemsCalculation;
        _order = order;
    }

    public IItemsCalculation ItemsCalculation { get; }

    public int Rank { get; set; }

    public bool Recalculate { get; set; }

    /// <summary>
    /// Finds the item calculation for the make item's order item, then the step, across all of its
    /// components, whose station item is that make item. First throws if either lookup finds
    /// nothing.
    /// </summary>
    DateTimeOffset IOrderCalculation.GetExpectedReleaseTime(IMakeItem makeItem)
    {
        return ItemsCalculation.ItemCalculations
            .First(i => i.Item == makeItem.OrderItem)
            .ComponentCalculations
            .SelectMany(i => i.StepCalculations)
            .First(i => i.Calculator.Step.StationItem == makeItem)
            .Release;
    }

    OrderTimingWithRecalculate IOrderCalculation.ToOrderTiming()
    {
        OrderTimingWithRecalculate o = ToTiming<OrderTimingWithRecalculate>(null);
        o.Recalculate = Recalculate;
        return o;
    }

    public T ToTiming<T>(int? threshold) where T : OrderTiming, new()
    {
        if (!threshold.HasValue)
        {
            T o = new T
            {
                Rank = Rank,
                Release = Release,
                Start = (int)(Start - Release).TotalSeconds,
                Finish = (int)(Finish - Release).TotalSeconds,
                Items = ItemsCalculation.ToTiming(threshold)
            };
            return o;
        }
        bool unreleasedItemMoved;
        // The order counts as moved if its rank changed, if its release differs by at least
        // threshold seconds while it is unreleased, if its start does while it is unstarted, or if
        // its finish does at all. E.g. with a threshold of 30, an unreleased release that is 20
        // seconds off does not count.
        if (_order.Rank == Rank
            && (_order.IsReleased || !(Math.Abs((Release - _order.ExpectedReleaseTime).TotalSeconds) >= threshold.Value))
            && (_order.IsStarted || !(Math.Abs((Start - _order.ExpectedStartTime).TotalSeconds) >= threshold.Value)))
        {
            unreleasedItemMoved = Math.Abs((Finish - _order.ExpectedFinishTime).TotalSeconds) >= threshold.Value;
        }
        else
        {
            unreleasedItemMoved = true;
        }
        // Once the order has moved, items are compared at a 1-second threshold, so any item shift
        // is reported along with it.
        if (unreleasedItemMoved)
        {
            threshold = 1;
        }
        OrderItemTiming[] i = ItemsCalculation.ToTiming(threshold);
        if (unreleasedItemMoved || i.Length != 0)
        {
            int? newRank = null;
            DateTimeOffset? newRelease = null;
            int? newStart = null;
            int? newFinish = null;
            if (unreleasedItemMoved)
            {
                if (_order.Rank != Rank)
                {
                    newRank = Rank;
                }
                if (!_order.IsReleased && _order.ExpectedReleaseTime != Release)
                {
                    newRelease = Release;
                }
                // Start and finish are compared as offsets from release, so a pure shift of the
                // whole order changes only Release.
                if (!_order.IsStarted && _order.ExpectedStartTime - _order.ExpectedReleaseTime != Start - Release)
                {
                    newStart = (int)(Start - Release).TotalSeconds;
                }
                if (_order.ExpectedFinishTime - _order.ExpectedReleaseTime != Finish - Release)
                {
                    newFinish = (int)(Finish - Release).TotalSeconds;
                }
            }
            if (i.Length != 0 || newRank.HasValue || newRelease.HasValue || newStart.HasValue || newFinish.HasValue)
            {
                T o = new T
                {
                    Rank = newRank,
                    Release = newRelease,
                    Start = newStart,
                    Finish = newFinish,
                    Items = i
                };
                return o;
            }
        }
        // Null means neither the order nor any of its items needs updating.
        return null;
    }
}
