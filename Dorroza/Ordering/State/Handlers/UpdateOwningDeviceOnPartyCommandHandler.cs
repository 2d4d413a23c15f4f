/*
 * Hands a party to another device. When IsForced is set, the party is recorded as forcibly owned,
 * and OrderingEventProcessor then ignores order and party commands for it from other devices.
 */
using Dorroza.Ordering.State.Commands;

namespace Dorroza.Ordering.State.Handlers;

internal class UpdateOwningDeviceOnPartyCommandHandler : OrderingCommandHandler<UpdateOwningDeviceOnPartyCommand>
{
    protected override void HandleCommand(UpdateOwningDeviceOnPartyCommand command, IOrderingState state)
    {
        CommandHelper.GetValidParty(command.PartyId, state).UpdateOwningDevice(command.DeviceId);
        if (command.IsForced)
        {
            ((IWritableOrderingState)state).AddForciblyOwnedParty(command.PartyId);
        }
    }
}
