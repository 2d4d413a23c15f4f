/*
 * Applies a timing update to an order, its items and their station steps. Each level uses the same
 * derivation: a supplied release time replaces the stored one, a supplied start or finish offset
 * is added in seconds to the effective release time, a new release time with no offset shifts the
 * stored start or finish by the same amount the release moved, and otherwise the value is passed
 * on as null. Items are found by id through GetComponent and steps by matching station. Only
 * non-initial updates that produce a finish time raise the expected-finish notification, carrying
 * the old and new values.
 */
using Dorroza.State.Changes;
using Dorroza.State.Commands;
using System;
using System.Linq;

namespace Dorroza.State.Processing;

internal class OrderTimingHelper : IOrderTimingHelper
{
    private readonly IOrderChangeNotifierInternal _orderChangeNotifier;

    public OrderTimingHelper(IOrderChangeNotifierInternal orderChangeNotifier)
    {
        _orderChangeNotifier = orderChangeNotifier;
    }

    public void UpdateOrderTiming(IOrderInternal order, OrderTiming orderTiming, bool isInitial, ICommandContext context)
    {
        if (orderTiming.Rank.HasValue)
        {
            // Rank is applied only when present.
            order.SetRank(orderTiming.Rank.Value, context.Created, context.Received);
        }
        DateTimeOffset? oldReleaseTime = null;
        DateTimeOffset? expectedReleaseTime = null;
        DateTimeOffset? expectedStartTime = null;
        DateTimeOffset? expectedFinishTime = null;
        if (orderTiming.Release.HasValue)
        {
            oldReleaseTime = order.ExpectedReleaseTime;
            expectedReleaseTime = orderTiming.Release.Value;
        }
        // The effective release time is the new one if supplied, otherwise the stored one, and
        // serves as the base for both offsets.
        var releaseTime = expectedReleaseTime ?? orderTiming.Release ?? order.ExpectedReleaseTime;
        if (orderTiming.Start.HasValue)
        {
            // Release 12:00:00 with Start 90 gives an expected start of 12:01:30.
            expectedStartTime = releaseTime.AddSeconds(orderTiming.Start.Value);
        }
        else if (oldReleaseTime.HasValue)
        {
            // This keeps the stored gap: stored release 12:00 and start 12:05 with new release
            // 12:10 give start 12:15.
            TimeSpan offset = order.ExpectedStartTime - oldReleaseTime.Value;
            expectedStartTime = releaseTime.Add(offset);
        }
        // Captured before SetExpectedTimes so the notification can report the previous finish
        // time.
        DateTimeOffset oldFinishTime = order.ExpectedFinishTime;
        if (orderTiming.Finish.HasValue)
        {
            expectedFinishTime = releaseTime.AddSeconds(orderTiming.Finish.Value);
        }
        else if (oldReleaseTime.HasValue)
        {
            TimeSpan offset = order.ExpectedFinishTime - oldReleaseTime.Value;
            expectedFinishTime = releaseTime.Add(offset);
        }
        // SetExpectedTimes is skipped when no time was derived, as in a rank-only update.
        if (expectedReleaseTime.HasValue || expectedStartTime.HasValue || expectedFinishTime.HasValue)
        {
            order.SetExpectedTimes(expectedReleaseTime, expectedStartTime, expectedFinishTime, context.Created, context.Received);
        }
        // A null Items list is treated as empty.
        foreach (OrderItemTiming itemTiming in orderTiming.Items ?? Array.Empty<OrderItemTiming>())
        {
            UpdateComponentTiming(order.GetComponent(itemTiming.Id), itemTiming);
        }
        // Initial timing raises no change notification.
        if (!isInitial && expectedFinishTime.HasValue)
        {
            _orderChangeNotifier.NotifyExpectedFinishTimeChanged(order, oldFinishTime, expectedFinishTime.Value, context.Created, context.Device);
        }
    }

    /// <summary>
    /// Uses the order-level derivation for one item; the item's stored times are nullable, and the
    /// ! operators assert they are set wherever they are read. Unlike the order level,
    /// SetExpectedTimes is called even when all three values are null.
    /// </summary>
    private static void UpdateComponentTiming(IOrderItemInternal item, OrderItemTiming itemTiming)
    {
        DateTimeOffset? oldReleaseTime = null;
        DateTimeOffset? expectedReleaseTime = null;
        DateTimeOffset? expectedStartTime = null;
        DateTimeOffset? expectedFinishTime = null;
        if (itemTiming.Release.HasValue)
        {
            oldReleaseTime = item.ExpectedReleaseTime;
            expectedReleaseTime = itemTiming.Release.Value;
        }
        var releaseTime = expectedReleaseTime ?? itemTiming.Release ?? item.ExpectedReleaseTime!.Value;
        if (itemTiming.Start.HasValue)
        {
            expectedStartTime = releaseTime.AddSeconds(itemTiming.Start.Value);
        }
        else if (oldReleaseTime.HasValue)
        {
            TimeSpan offset = item.ExpectedStartTime!.Value - oldReleaseTime.Value;
            expectedStartTime = releaseTime.Add(offset);
        }
        if (itemTiming.Finish.HasValue)
        {
            expectedFinishTime = releaseTime.AddSeconds(itemTiming.Finish.Value);
        }
        else if (oldReleaseTime.HasValue)
        {
            TimeSpan offset = item.ExpectedFinishTime!.Value - oldReleaseTime.Value;
            expectedFinishTime = releaseTime.Add(offset);
        }
        item.SetExpectedTimes(expectedReleaseTime, expectedStartTime, expectedFinishTime);
        foreach (StationTiming stationTiming in itemTiming.Stations)
        {
            // First throws if the item's workflow has no step at the timed station.
            IOrderItemStep step = item.WorkflowInternal.Steps.First(i => i.StationItem.Station == stationTiming.Station);
            if (step.StationType != StationType.Make)
            {
                UpdateStationTiming(step, stationTiming);
            }
        }
    }

    private static void UpdateStationTiming(IOrderItemStep step, StationTiming stationTiming)
    {
        if (step.StationType != StationType.Make)
        {
            return;
        }
        IMakeItemInternal makeItem = (IMakeItemInternal)step.StationItem;
        DateTimeOffset? oldReleaseTime = null;
        DateTimeOffset? expectedReleaseTime = null;
        DateTimeOffset? expectedStartTime = null;
        DateTimeOffset? expectedFinishTime = null;
        // The release, start and finish derivation here matches the order and item levels, applied
        // to the make item's non-nullable stored times.
        if (stationTiming.Release.HasValue)
        {
            oldReleaseTime = makeItem.ExpectedReleaseTime;
            expectedReleaseTime = stationTiming.Release.Value;
        }
        var releaseTime = expectedReleaseTime ?? stationTiming.Release ?? makeItem.ExpectedReleaseTime;
        if (stationTiming.Start.HasValue)
        {
            expectedStartTime = releaseTime.AddSeconds(stationTiming.Start.Value);
        }
        else if (oldReleaseTime.HasValue)
        {
            TimeSpan offset = makeItem.ExpectedStartTime - oldReleaseTime.Value;
            expectedStartTime = releaseTime.Add(offset);
        }
        if (stationTiming.Finish.HasValue)
        {
            expectedFinishTime = releaseTime.AddSeconds(stationTiming.Finish.Value);
        }
        else if (oldReleaseTime.HasValue)
        {
            TimeSpan offset = makeItem.ExpectedFinishTime - oldReleaseTime.Value;
            expectedFinishTime = releaseTime.Add(offset);
        }
        makeItem.SetExpectedTimes(expectedReleaseTime, expectedStartTime, expectedFinishTime);
    }
}
