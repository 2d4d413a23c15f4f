/*
 * Immutable record of one order event: the order, the time it happened and the device number
 * passed with it.
 */
namespace Dorroza.State.Changes;

using Dorroza.State;
using System;

public class OrderChange
{
    public OrderChange(IOrder order, DateTimeOffset time, int device)
    {
        Device = device;
        Order = order;
        Time = time;
    }

    public int Device { get; }

    public IOrder Order { get; }

    public DateTimeOffset Time { get; }
}
