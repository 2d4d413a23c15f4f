/*
 * Assigns a cash drawer on this device to the current employee and starts a bank on it. After two
 * access checks it lists the device's non-deleted drawers that have no current till. It picks a
 * drawer either directly or through a button prompt, refuses a drawer that already has a till,
 * opens the drawer, asks for a starting amount and sends a StartBank command. Everything after the
 * access checks runs inside one wait scope, and each failing step returns false, most of them
 * after an error prompt.
 */
using Dorroza.Application;
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Settings;
using Dorroza.Ordering.State;
using Dorroza.Settings.Layout.Controls.ButtonFunctions;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using Dorroza.Shell.ButtonFunctions.Handlers.Helpers;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.CashDrawer;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.TemporarySettings;
using Dorroza.Shell.Views.Components;
using CashDrawer = Dorroza.Shell.TemporarySettings.CashDrawer;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers
{
    using ButtonFunctions = Dorroza.Shell.Resources.ButtonFunctions;

    internal class AssignCashDrawerHandler : ButtonFunctionHandler
    {
        private readonly ICashDrawerService _cashDrawerService;
        private readonly IDeviceHost _deviceHost;
        private readonly IMessageDialogService _messageDialogService;
        private readonly IInputDialogService _inputDialogService;
        private readonly IOrderingService _orderingService;
        private readonly IOrderingState _orderingState;
        private readonly ISettingsService _settingsService;
        private readonly IWaitService _waitService;
        private readonly IValidationHelper _validationHelper;
        private readonly IAccessHelper _accessHelper;

        public AssignCashDrawerHandler(
            IOrderingService orderingService,
            IMessageDialogService messageDialogService,
            IInputDialogService inputDialogService,
            ISettingsService settingsService,
            IOrderingState orderingState,
            IDeviceHost deviceHost,
            ICashDrawerService cashDrawerService,
            IWaitService waitService,
            IValidationHelper validationHelper,
            IAccessHelper accessHelper)
            : base(ButtonFunctionNames.AssignCashDrawer)
        {
            _cashDrawerService = cashDrawerService;
            _deviceHost = deviceHost;
            _inputDialogService = inputDialogService;
            _messageDialogService = messageDialogService;
            _orderingService = orderingService;
            _orderingState = orderingState;
            _settingsService = settingsService;
            _waitService = waitService;
            _validationHelper = validationHelper;
            _accessHelper = accessHelper;
        }


        protected override async Task<bool> InvokeAsync()
        {
            // Both access types must pass, and StartBank is checked first. Failing either returns
            // false with no prompt from this handler.
            if (!_accessHelper.CurrentEmployeeHasAccess(Helpers.AccessType.StartBank))
            {
                return false;
            }

            if (!_accessHelper.CurrentEmployeeHasAccess(Helpers.AccessType.CashDrawerBanking))
            {
                return false;
            }

            using (await _waitService.StartWaitAsync())
            {
                Guid selectedCashDrawerId;
                // The host's device number is cast to a byte for the settings lookup.
                var device = _settingsService.GetDevice((byte)_deviceHost.Number);
                // Assignable drawers are the device's non-deleted drawers whose ordering state
                // shows no current till. If there are none, the function shows an error and stops.
                var cashDrawers = GetDeviceAssignableCashDrawers(device.Id);

                if (cashDrawers.Count == 0)
                {
                    await _messageDialogService.PromptErrorAsync(ButtonFunctions.NoCashDrawersAvailable);
                    return false;
                }

                var drawersOnDevice = GetDrawersOnDevice(device.Id);

                // When the device has exactly one non-deleted drawer, that drawer is chosen
                // without a prompt, whether or not it holds a till. Otherwise the user picks from
                // the assignable list.
                if(drawersOnDevice.Count == 1)
                {
                    selectedCashDrawerId = drawersOnDevice[0].Id;
                }
                else
                {
                    var buttons = new List<ButtonChoice>();

                    foreach (var tempDrawer in cashDrawers)
                    {
                        // Each choice carries the drawer itself as its tag, and the prompt's
                        // result is cast back to CashDrawer to read its id. A null result means
                        // nothing was chosen.
                        buttons.Add(new ButtonChoice { Label = tempDrawer.Name, Tag = tempDrawer });
                    }

                    var button = await _inputDialogService.OpenButtonPromptAsync(ButtonFunctions.SelectACashDrawer, buttons);

                    if (button == null)
                    {
                        return false;
                    }

                    selectedCashDrawerId = ((CashDrawer)button).Id;
                }

                var drawer = _orderingState.GetCashDrawer(selectedCashDrawerId);

                // A drawer that already has a till is rejected. A public till gives the public
                // message; otherwise the bank's owner is found among the settings employees and
                // named before the assigned message.
                if (drawer.CurrentTillId != null)
                {
                    var till = _orderingState.GetTill((Guid)drawer.CurrentTillId);

                    string message;

                    if (till.IsPublic)
                    {
                        message = ButtonFunctions.CashDrawerMadePublic;
                    }
                    else
                    {
                        var bank = _orderingState.GetBank((Guid)till.BankId);
                        var tillEmployee = _settingsService.GetEmployees().FirstOrDefault(i => i.Id == bank.OwnerEmployeeId);
                        message = tillEmployee.Name + " " + ButtonFunctions.CashDrawerWasAssigned;
                    }

                    await _messageDialogService.PromptErrorAsync(message);
                    return false;
                }

                var settingsCashDrawer = _settingsService.GetCashDrawers().FirstOrDefault(i => i.Id == selectedCashDrawerId);

                try
                {
                    // The drawer opens before the amount is entered, and the null second argument
                    // is passed as given. An OrderingException here stops the function before any
                    // bank is started.
                    _cashDrawerService.OpenDrawer(selectedCashDrawerId, null);
                }
                catch (OrderingException ex)
                {
                    await _messageDialogService.PromptErrorAsync(ex.Message);
                    return false;
                }
                
                // The drawer's default bank is offered as the keypad's starting text only when it
                // is above zero. A default of 0 gives an empty field rather than "0".
                var defaultStartingBank = settingsCashDrawer.DefaultBank > 0 ? settingsCashDrawer.DefaultBank.ToString() : "";

                // This opens a currency keypad, with 7 and 0.0M passed as its further arguments. A
                // null result is treated as a cancel.
                var amountString = await _inputDialogService.OpenNumericKeypadAsync(ButtonFunctions.EnterStartingBank, defaultStartingBank, NumericKeypadType.Currency, 7, 0.0M);

                if (amountString == null)
                {
                    // Cancelled.
                    return false;
                }

                bool startingBankIsValidAmount = false;
                decimal startingBank = default;

                // An empty string stays invalid because TryParse is skipped and the flag stays
                // false. Text such as "abc" fails TryParse. Both cases show the invalid starting
                // bank message.
                if (!string.IsNullOrEmpty(amountString))
                {
                    startingBankIsValidAmount = decimal.TryParse(amountString, out startingBank);
                }

                if (!startingBankIsValidAmount)
                {
                    await _messageDialogService.PromptErrorAsync(ButtonFunctions.NotValidStartingBank);
                    return false;
                }

                try
                {
                    var employee = _validationHelper.GetEmployee();

                    if (employee == null)
                    {
                        return false;
                    }

                    // The current employee is both the assigner and the assignee, and new bank and
                    // till ids are generated here and sent with the command.
                    var startBank = new StartBank
                    {
                        AssignedByEmployeeId = employee.Id,
                        AssignedToEmployeeId = employee.Id,
                        BankId = Guid.NewGuid(),
                        CashDrawerId = selectedCashDrawerId,
                        DeviceId = _deviceHost.Number,
                        StartingBank = startingBank,
                        TillId = Guid.NewGuid(),
                        Time = DateTimeOffset.Now
                    };

                    await _orderingService.StartBankAsync(startBank);
                }
                catch (Exception ex)
                {
                    // Unlike the earlier catch, this one takes any exception from the employee
                    // lookup or StartBankAsync and shows its message.
                    await _messageDialogService.PromptErrorAsync(ex.Message);
                    return false;
                }

            }
            return true;
        }

        public List<CashDrawer> GetDeviceAssignableCashDrawers(Guid deviceId)
        {
            // The settings list is checked against live ordering state, and a drawer counts as
            // assignable only while its current till id is null.
            return GetDeviceCashDrawersCore(deviceId).Where(i => _orderingState.GetCashDrawer(i.Id).CurrentTillId == null).ToList();
        }

        IEnumerable<CashDrawer> GetDeviceCashDrawersCore(Guid deviceId)
        {
            // Get the drawers assigned to the device that are not deleted.
            return _settingsService.GetCashDrawers().Where(i => !i.IsDeleted && (i.DeviceId == deviceId));
        }

        /// <summary>
        /// Returns each non-deleted drawer bound to the device, including those that already hold a
        /// till.
        /// </summary>
        public List<CashDrawer> GetDrawersOnDevice(Guid deviceId)
        {
            return GetDeviceCashDrawersCore(deviceId).ToList();
        }
    }
}
