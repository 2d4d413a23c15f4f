/*
 * Opens the cash drawer tied to the closing employee's bank when an order is closed, and
 * acknowledges payment changes without acting on them. OrderClosedAsync walks ordering state from
 * the employee to their first bank, then to that bank's till, then to the till's current cash
 * drawer, and hands the drawer id to OpenCashDrawerAsync. That method checks the id against the
 * drawers configured in settings before asking the cash drawer service to open it, and reports any
 * problem through an error dialog. A missing link anywhere in the chain skips the open without a
 * message.
 */
#nullable disable

using Dorroza.Ordering.State;
using Dorroza.Shell.Services.CashDrawer;
using Dorroza.Shell.Services.Settings;
using Dorroza.Components.Device;

namespace Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers
{
    public class CashDrawerHelper : ICashDrawerHelper
    {
        private readonly ICashDrawerService cashDrawerService;
        private readonly IOrderingState orderingState;
        private readonly ISettingsService settingsService;
        private readonly IMessageDialogService messageDialogService;

        public CashDrawerHelper(IOrderingState orderingState,
                                ICashDrawerService cashDrawerService,
                                ISettingsService settingsService,
                                IMessageDialogService messageDialogService)
        {
            this.cashDrawerService = cashDrawerService;
            this.orderingState = orderingState;
            this.settingsService = settingsService;
            this.messageDialogService = messageDialogService;
        }

        /// <summary>
        /// Returns false only when the employee is unknown. A missing bank, till or drawer, or a
        /// failed open, still yields true, because the open result is not used and its errors are
        /// shown to the user inside OpenCashDrawerAsync.
        /// </summary>
        public async Task<bool> OrderClosedAsync(Guid orderId, Guid employeeId)
        {
            // get the emp. who is closing the order
            var employee = orderingState.GetEmployee(employeeId);

            if (employee == null)
            {
                return false;
            }

            // get that employees open bank
            var stateBank = employee.GetFirstBank();

            // does the bank have an associated till with it? if so snag the till
            if (stateBank is not null && stateBank.TillId is not null)
            {
                var till = orderingState.GetTill((Guid)stateBank.TillId);
                ICashDrawer cashDrawer = null;

                // from the till try to get a cash open drawer
                if (till != null && till.CurrentCashDrawerId is not null)
                {
                    cashDrawer = orderingState.GetCashDrawer((Guid)till.CurrentCashDrawerId);

                    if (cashDrawer != null)
                    {
                        // open it

                        await OpenCashDrawerAsync(cashDrawer.Id);
                        
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Reports success without touching the order or the payment; the zero delay is already
        /// complete, so the method finishes synchronously.
        /// </summary>
        public async Task<bool> PaymentAppliedAsync(Guid orderId, Guid paymentId)
        {
            await Task.Delay(0);

            return true;
        }

        /// <summary>
        /// Like PaymentAppliedAsync, this takes no action and always returns true.
        /// </summary>
        public async Task<bool> PaymentsRemovedAsync(Guid orderId, List<Guid> paymentIds)
        {
            await Task.Delay(0);

            return true;
        }

        /// <summary>
        /// The drawer must exist in settings as well as in ordering state; if it doesn't, the user
        /// sees the invalid-drawer error and false is returned. Any exception from the open is
        /// shown by its message and also returns false.
        /// </summary>
        private async Task<bool> OpenCashDrawerAsync(Guid cashDrawerId)
        {
            var drawer = settingsService.GetCashDrawer(cashDrawerId);

            if (drawer is null)
            {
                await messageDialogService.PromptErrorAsync(Shell.Resources.ButtonFunctions.InvalidCashDrawer);
                return false;
            }

            try
            {
                cashDrawerService.OpenDrawer(cashDrawerId, null);
            }

            catch (Exception ex) 
            {
                await messageDialogService.PromptErrorAsync(ex.Message);
                return false;
            }

            return true;
        }

    }
}
