/*
 * Base for order commands that target a fulfillment order Guid at a station.
 */
namespace Dorroza.State.Commands;

using System;

public abstract class FulfillmentOrderCommand : OrderCommand
{
    public Guid FulfillmentOrder { get; set; }

    public int Station { get; set; }
}
