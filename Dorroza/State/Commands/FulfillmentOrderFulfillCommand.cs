/*
 * Command named FulfillmentOrderFulfill carrying only the inherited order, fulfillment order and
 * station.
 */
namespace Dorroza.State.Commands;


public class FulfillmentOrderFulfillCommand : FulfillmentOrderCommand
{
}
