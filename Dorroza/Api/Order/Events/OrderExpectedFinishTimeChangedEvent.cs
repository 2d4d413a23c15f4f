/*
 * Event body with the order and its expected finish time before the change.
 */
using System;

namespace Dorroza.Api.Order.Events
{
    public class OrderExpectedFinishTimeChangedEvent
    {
        public Order Order { get; set; }
        public DateTimeOffset OldTime { get; set; }
    }
}
