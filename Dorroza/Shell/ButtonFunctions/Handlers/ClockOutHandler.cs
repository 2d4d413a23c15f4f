/*
 * Clocks the current employee out. It looks the employee up in labor state, asks the user labor
 * service for the shift to close, and sends a Clockout command with that shift's id and the
 * current time. A null shift ends the function with false and no prompt from this handler.
 */
using Dorroza.Labor.Services;
using Dorroza.Labor.State;
using Dorroza.Labor.User;
using Dorroza.Settings.Layout.Controls.ButtonFunctions;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using Dorroza.Shell.Services.InputDialog;

namespace Dorroza.Shell.ButtonFunctions.Handlers
{
    internal class ClockOutHandler : ButtonFunctionHandler
    {
        private readonly IInputDialogService _inputDialog;
        private readonly ILaborService _service;
        private readonly ILaborState _state;
        private readonly IUserLaborService _userService;
        private readonly IValidationHelper _validationHelper;

        public ClockOutHandler(
            IUserLaborService userService,
            ILaborService service,
            ILaborState state,
            IInputDialogService inputDialogService,
            IValidationHelper validationHelper)
            : base(ButtonFunctionNames.ClockOut)
        {
            _inputDialog = inputDialogService;
            _service = service;
            _state = state;
            _userService = userService;
            _validationHelper = validationHelper;
        }


        protected override async Task<bool> InvokeAsync()
        {
            var employeeId = _validationHelper.GetEmployee().Id;

            var employee = _state.GetEmployee(employeeId);

            var shift = await _userService.GetShiftAsync(employee);

            if (shift == null)
            {
                return false;
            }

            var clockOut = new Clockout
            {
                ShiftId = shift.Id,
                Time = DateTimeOffset.Now
            };

            // The handler reports true once ClockOutAsync completes, and exceptions from it reach
            // the caller.
            await _service.ClockOutAsync(clockOut);
            
            return true;
        }
    }
}
