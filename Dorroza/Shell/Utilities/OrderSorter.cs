/*
 * Sorts any sequence by the due time of the order each element maps to, earliest first. The due
 * time is the requested finish time if set, otherwise creation plus the target threshold,
 * otherwise creation plus the initially expected release-to-finish span. OrderBy is stable, so
 * ties keep their source order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Dorroza.State;

namespace Dorroza.Shell.Utilities;

internal class OrderSorter
{
    public static IEnumerable<T> Sort<T>(IEnumerable<T> source, Func<T, IOrder> orderSelector)
    {
        return source.OrderBy(x => GetDueTime(orderSelector(x)));
    }

    private static DateTimeOffset GetDueTime(IOrder order)
    {
        if (order.RequestedFinishTime.HasValue)
            return order.RequestedFinishTime.Value;

        if (order.TargetThreshold.HasValue)
            return order.Created + order.TargetThreshold.Value;

        TimeSpan duration = order.InitialExpectedFinishTime - order.InitialExpectedReleaseTime;
        return order.Created + duration;
    }
}
