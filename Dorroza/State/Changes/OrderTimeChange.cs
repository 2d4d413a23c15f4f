/*
 * Extends an order change with the time before and after the change, alongside the inherited
 * order, time and device.
 */
namespace Dorroza.State.Changes;

using Dorroza.State;
using System;

public class OrderTimeChange : OrderChange
{
    public OrderTimeChange(IOrder order, DateTimeOffset oldTime, DateTimeOffset newTime, DateTimeOffset time, int device) : base(order, time, device)
    {
        NewTime = newTime;
        OldTime = oldTime;
    }

    public DateTimeOffset NewTime { get; }

    public DateTimeOffset OldTime { get; }
}
