/*
 * Extends NewOrder with optional automation timings that travel with the order.
 */
using Dorroza.Api.Order.Automation;

namespace Dorroza.Api.Order;

public class NewOrderInternal : NewOrder
{
    public OrderAutomation? Automation { get; set; }
}
