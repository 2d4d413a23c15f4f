/*
 * Decides whether an incoming ordering command should be dropped because another device has
 * forcibly taken ownership. Bank commands are checked against the owning device of the bank.
 * Order, multi-order and party commands are checked against the owning device of the party
 * involved. Banks and parties enter the forcibly owned sets through the UpdateOwningDevice
 * handlers when IsForced is set. Anything not forcibly owned, and every other command type, passes
 * through.
 */
using Dorroza.Application;
using Dorroza.State.Commands;
using OrderCommand = Dorroza.Ordering.State.Commands.OrderCommand;
using Dorroza.State.Eventing;
using Dorroza.Ordering.State.Commands;
using Microsoft.Extensions.Logging;

namespace Dorroza.Ordering.State.Eventing;

internal class OrderingEventProcessor :
    EventProcessor<IOrderingState>,
    IOrderingEventProcessor
{
    /// <summary>
    /// Passed to the base class. It equals the Version attribute value on OrderingEvent.
    /// </summary>
    internal const int Version = 1;

    public OrderingEventProcessor(
        IOrderingState state,
        IDeviceHost deviceHost,
        IDeviceNumberToIdResolver deviceIdResolver,
        ILogger<OrderingEventProcessor> logger) :
        base(Version, state, deviceHost, deviceIdResolver, logger)
    {
    }

    /// <summary>
    /// Returns true only when the target bank or party was forcibly owned and the source device is
    /// not its current owner. The if/else chain checks the types in this order, so only the first
    /// matching branch runs.
    /// </summary>
    protected override bool ShouldIgnore(ICommand command, Guid sourceDeviceId)
    {
        if (command is BankCommand bankCommand)
        {
            if (State.WasBankForciblyOwned(bankCommand.BankId))
            {
                IBank bank = State.GetBank(bankCommand.BankId);
                return sourceDeviceId != bank.OwningDeviceId;
            }
        }
        else if (command is OrderCommand orderCommand)
        {
            // Creation skips the lookup, so a create command is never ignored.
            if (command is not CreateOrderCommand)
            {
                // The order is fetched only to reach its PartyId, because ownership is held by
                // parties and not by orders.
                IOrder order = State.GetOrder(orderCommand.OrderId);
                if (State.WasPartyForciblyOwned(order.PartyId))
                {
                    IParty party = State.GetParty(order.PartyId);
                    return sourceDeviceId != party.OwningDeviceId;
                }
            }
        }
        else if (command is OrdersCommand ordersCommand)
        {
            // The first order alone decides for the whole command. First() throws
            // InvalidOperationException when OrderIds is empty.
            Guid firstOrderId = ordersCommand.OrderIds.First();
            IOrder firstOrder = State.GetOrder(firstOrderId);
            if (State.WasPartyForciblyOwned(firstOrder.PartyId))
            {
                IParty party = State.GetParty(firstOrder.PartyId);
                return sourceDeviceId != party.OwningDeviceId;
            }
        }
        else if (command is PartyCommand partyCommand)
        {
            if (State.WasPartyForciblyOwned(partyCommand.PartyId))
            {
                IParty party = State.GetParty(partyCommand.PartyId);
                return sourceDeviceId != party.OwningDeviceId;
            }
        }

        return false;
    }
}
