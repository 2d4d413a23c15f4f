/*
 * Starts a bank for an employee. It checks that the employee exists, then adds the bank both to
 * state and to the employee. When the command carries both a cash drawer id and a till id, it also
 * adds a till that links them and makes that till current on the drawer.
 */
using Dorroza.Ordering.State.Commands;

namespace Dorroza.Ordering.State.Handlers;

internal class StartBankCommandHandler : OrderingCommandHandler<StartBankCommand>
{
    protected override void HandleCommand(StartBankCommand command, IOrderingState state)
    {
        //Get valid employee
        Employee employee = CommandHelper.GetValidEmployee(command.AssignedToEmployeeId, state);

        //Add bank and update employee
        Bank bank = new(
            command.BankId,
            command.Time,
            command.StartingBank,
            command.TillId,
            command.AssignedToEmployeeId,
            command.DeviceId
        );
        // The handler receives read-only state and casts it to the writable interface, which
        // throws InvalidCastException if the instance does not implement it.
        IWritableOrderingState writableState = (IWritableOrderingState)state;
        writableState.AddBank(bank);
        employee.AddBank(bank);

        //If necessary, add till and update cash drawer
        if (command.CashDrawerId.HasValue)
        {
            // With a drawer but no till id, no till is created and the drawer is not looked up.
            if (command.TillId.HasValue)
            {
                CashDrawer cashDrawer = CommandHelper.GetValidCashDrawer(command.CashDrawerId.Value, state);
                Till till = new(command.TillId.Value, command.CashDrawerId.Value, command.BankId);
                writableState.AddTill(till);
                cashDrawer.SetCurrentTillId(command.TillId.Value);
            }
        }
    }
}
