/*
 * Command named FulfillmentOrderRecall carrying only the inherited order, fulfillment order and
 * station.
 */
namespace Dorroza.State.Commands;

public class FulfillmentOrderRecallCommand : FulfillmentOrderCommand
{
}
