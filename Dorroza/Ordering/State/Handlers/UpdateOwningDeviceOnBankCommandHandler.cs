/*
 * Hands a bank to another device. When IsForced is set, the bank is also recorded as forcibly
 * owned, and OrderingEventProcessor then ignores commands for that bank from any other device.
 */
using Dorroza.Ordering.State.Commands;

namespace Dorroza.Ordering.State.Handlers;

internal class UpdateOwningDeviceOnBankCommandHandler : OrderingCommandHandler<UpdateOwningDeviceOnBankCommand>
{
    protected override void HandleCommand(UpdateOwningDeviceOnBankCommand command, IOrderingState state)
    {
        CommandHelper.GetValidBank(command.BankId, state).UpdateOwningDevice(command.DeviceId);
        if (command.IsForced)
        {
            ((IWritableOrderingState)state).AddForciblyOwnedBank(command.BankId);
        }
    }
}
