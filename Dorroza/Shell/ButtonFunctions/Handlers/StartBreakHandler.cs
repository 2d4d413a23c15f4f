/*
 * Starts a break for the current employee. It returns false when the validation helper gives no
 * employee, and shows the already-on-break error when a break is running. Otherwise it asks the
 * user labor service for the shift and, if one comes back, sends a StartBreak command with a new
 * break id and that shift's next break number.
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

    internal class StartBreakHandler : ButtonFunctionHandler
    {
        private readonly IInputDialogService _inputDialog;
        private readonly IMessageDialogService _messageDialog;
        private readonly ILaborService _service;
        private readonly ILaborState _state;
        private readonly IUserLaborService _userService;
        private readonly IValidationHelper _validationHelper;

        public StartBreakHandler(IUserLaborService userService, 
            ILaborService service, 
            ILaborState state, 
            IMessageDialogService messageDialog,
            IInputDialogService inputDialog,
            IValidationHelper validationHelper)
            : base(ButtonFunctionNames.StartBreak)
        {
            _inputDialog = inputDialog;
            _messageDialog = messageDialog;
            _service = service;
            _state = state;
            _userService = userService;
            _validationHelper  = validationHelper;
        }


        protected override async Task<bool> InvokeAsync()
        {
            var employee = _validationHelper.GetEmployee();

            if (employee == null)
            {
                return false;
            }

            var laborEmployee = _state.GetEmployee(employee.Id);

            if(laborEmployee.IsOnBreak)
            {
                await _messageDialog.PromptErrorAsync(ButtonFunctions.AlreadyOnBreak);
                return false;
            }

            var shift = await _userService.GetShiftAsync(laborEmployee);

            if (shift == null)
            {
                return false;
            }
            
            // BreakNumber comes from the shift returned by the user service, while ShiftId comes
            // from the labor employee's current shift. The ! operator only suppresses the nullable
            // warning and adds no runtime check.
            var startBreak = new StartBreak
            {
                BreakId = Guid.NewGuid(),
                BreakNumber = shift.GetNextBreakNumber(),
                ShiftId = laborEmployee.CurrentShift!.Id,
                Time = DateTimeOffset.Now
            };

            // The handler reports true once StartBreakAsync completes, and exceptions from it are
            // not caught here.
            await _service.StartBreakAsync(startBreak);
            
            return true;
        }
    }
}
