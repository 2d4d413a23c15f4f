/*
 * Ends the current employee's break. If the labor state record shows no break running, it shows
 * the not-on-break error and returns false. Otherwise it asks the user labor service for the shift
 * and sends an EndBreak command that pairs the current break's id with that shift's id. A null
 * shift ends the function with false.
 */
using Dorroza.Application;
using Dorroza.Components.Device;
using Dorroza.Labor.Services;
using Dorroza.Labor.State;
using Dorroza.Labor.User;
using Dorroza.Settings.Layout.Controls.ButtonFunctions;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.InputDialog;

namespace Dorroza.Shell.ButtonFunctions.Handlers
{
    using ButtonFunctions = Dorroza.Shell.Resources.ButtonFunctions;

    internal class EndBreakHandler : ButtonFunctionHandler
    {
        private readonly IInputDialogService _inputDialog;
        private readonly IMessageDialogService _messageDialog;
        private readonly ILaborService _service;
        private readonly ILaborState _state;
        private readonly IUserLaborService _userService;
        private readonly IValidationHelper _validationHelper;

        public EndBreakHandler(
            IUserLaborService userService,
            ILaborService service,
            ILaborState state,
            IMessageDialogService messageDialog,
            IInputDialogService inputDialog,
            IDeviceHost deviceHost,
            IValidationHelper validationHelper)
            : base(ButtonFunctionNames.EndBreak)
        {
            _inputDialog = inputDialog;
            _service = service;
            _state = state;
            _messageDialog = messageDialog;
            _userService = userService;
            _validationHelper = validationHelper;
        }


        protected override async Task<bool> InvokeAsync()
        {
            var employee = _validationHelper.GetEmployee();

            var laborEmployee = _state.GetEmployee(employee.Id);

            // IsOnBreak is tested before the shift is requested, so an employee who is not on
            // break gets the error without any shift lookup.
            if (!laborEmployee.IsOnBreak)
            {
                await _messageDialog.PromptErrorAsync(ButtonFunctions.NotOnBreak);
                return false;
            }

            var shift = await _userService.GetShiftAsync(laborEmployee);

            if (shift == null)
            {
                return false;
            }

            // BreakId comes from the labor employee's current break, while ShiftId comes from the
            // shift returned by the user service.
            var endBreak = new EndBreak
            {
                BreakId = laborEmployee.CurrentBreak.Id,
                ShiftId = shift.Id,
                Time = DateTimeOffset.Now
            };

            // The handler reports true once EndBreakAsync completes, and exceptions from it reach
            // the caller.
            await _service.EndBreakAsync(endBreak);
            
            return true;
        }
    }
}
