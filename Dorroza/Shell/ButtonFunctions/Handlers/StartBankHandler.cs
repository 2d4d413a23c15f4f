/*
 * Starts a new bank for the employee returned by the validation helper. The checks run in order:
 * employee lookup, then the StartBank access check, then refusal with a message if the employee
 * already has a bank. A StartBank command is then sent to the ordering service while the wait
 * service holds the UI, and a confirmation prompt follows success. Any exception from building or
 * sending the command is shown by its message and returns false.
 */
using Dorroza.Application;
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Shell.ButtonFunctions.Handlers.Helpers;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers
{
    internal class StartBankHandler : ButtonFunctionHandler
    {
        private readonly IDeviceHost _deviceHost;
        private readonly IMessageDialogService _messageDialogService;
        private readonly IOrderingService _orderingService;
        private readonly IValidationHelper _validationHelper;
        private readonly IAccessHelper _accessHelper;
        private readonly IWaitService _waitService;

        public StartBankHandler(IOrderingService orderingService,
                                IMessageDialogService messageDialogService,
                                IDeviceHost deviceHost,
                                IWaitService waitService,
                                IValidationHelper validationHelper,
                                IAccessHelper accessHelper) : base("StartBank")
        {
            _deviceHost = deviceHost;
            _messageDialogService = messageDialogService;
            _orderingService = orderingService;
            _waitService = waitService;
            _validationHelper = validationHelper;
            _accessHelper = accessHelper;
        }

        protected override async Task<bool> InvokeAsync()
        {
            var employee = _validationHelper.GetEmployee();

            if (employee == null)
            {
                return false;
            }

            // Access is checked through the access helper's notion of the current employee rather
            // than the employee found above; a false result returns with no dialog from this
            // handler.
            if (!_accessHelper.CurrentEmployeeHasAccess(AccessType.StartBank))
            {
                return false;
            }

            var bank = employee.GetFirstBank();

            // Any existing first bank blocks a new one, so this handler allows one bank per
            // employee.
            if (bank != null)
            {
                await _messageDialogService.PromptErrorAsync(Resources.ButtonFunctions.YouAlreadyHaveBank);
                return false;
            }

            try
            {
                // The employee both assigns and receives the bank, which starts at zero with no
                // till or drawer. The bank id is generated here, so each press that gets this far
                // yields a new id, and the time is the device's local time with its offset.
                var startBank = new StartBank()
                {
                    AssignedByEmployeeId = employee.Id,
                    AssignedToEmployeeId = employee.Id,
                    BankId = Guid.NewGuid(),
                    CashDrawerId = null,
                    DeviceId = _deviceHost.Number,
                    StartingBank = 0M,
                    TillId = null,
                    Time = DateTimeOffset.Now
                };

                // we need to lock down the UI so the user can't start another bank while 
                // ordering is in the process of opening
                using (await _waitService.StartWaitAsync())
                {
                     await _orderingService.StartBankAsync(startBank);
                }
            }
            catch (Exception exception)
            {
                await _messageDialogService.PromptErrorAsync(exception.Message);
                return false;
            }

            await _messageDialogService.PromptAsync(Resources.ButtonFunctions.BankStarted);

            return true;
        }
    }
}
