/*
 * Clocks the current employee in for a chosen job. It asks for a pin code on a passcode keypad and
 * stops if the entry is null or empty. It then looks the employee up in labor state and, if a
 * shift is already open, shows a message naming that shift's job and returns false. Otherwise it
 * offers every configured job as a button, sorted by name, and sends a Clockin command for the
 * selected job with a new shift id and the employee's next shift number.
 */
using Dorroza.Application;
using Dorroza.Components.Device;
using Dorroza.Labor.Services;
using Dorroza.Labor.State;
using Dorroza.Settings.Layout.Controls.ButtonFunctions;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.Printing;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Views.Components;
using Job = Dorroza.Shell.TemporarySettings.Job;

namespace Dorroza.Shell.ButtonFunctions.Handlers
{
    using ButtonFunctions = Dorroza.Shell.Resources.ButtonFunctions;

    internal class ClockInHandler : ButtonFunctionHandler
    {
        private readonly IDeviceHost _deviceHost;
        private readonly IInputDialogService _inputDialogService;
        private readonly ILaborService _laborService;
        private readonly ILaborState _laborState;
        private readonly IMessageDialogService _messageDialogService;
        private readonly IPrintingService _printingService;
        private readonly ISettingsService _settingsService;
        private readonly IValidationHelper _validationHelper;

        public ClockInHandler(
            IDeviceHost deviceHost,
            IInputDialogService inputDialogService,
            ILaborService laborService,
            ILaborState laborState,
            IMessageDialogService messageDialogService,
            IPrintingService printingService,
            ISettingsService settingsService,
            IValidationHelper validationHelper)
            : base(ButtonFunctionNames.ClockIn)
        {
            _deviceHost = deviceHost;
            _inputDialogService = inputDialogService;
            _messageDialogService = messageDialogService;
            _laborService = laborService;
            _laborState = laborState;
            _printingService = printingService;
            _settingsService = settingsService;
            _validationHelper = validationHelper;
        }

        
        protected override async Task<bool> InvokeAsync()
        {
            // This opens a passcode keypad, with 20, 0.0M and decimal.MaxValue passed as its
            // further arguments. Only a null or empty result is rejected here.
            var pinCode = await _inputDialogService.OpenNumericKeypadAsync(ButtonFunctions.EnterPinCode, string.Empty, NumericKeypadType.Passcode, 20, 0.0M, decimal.MaxValue);

            if (string.IsNullOrEmpty(pinCode))
            {
                return false;
            }

            // The id of the validation helper's employee selects the labor state record, which
            // carries the shift data checked next.
            var employeeId = _validationHelper.GetEmployee().Id;

            var employee = _laborState.GetEmployee(employeeId);

            // A non-null current shift means the employee is already clocked in. The message is
            // the resource text, a space, the job name from settings and a period.
            if (employee.CurrentShift != null)
            {
                var job = _settingsService.GetJob(employee.CurrentShift.JobId);
                await _messageDialogService.PromptAsync(ButtonFunctions.AlreadyClockedInAs + " " + job.Name + ".");
                return false;
            }

            var buttons = new List<ButtonChoice>();

            foreach (var tempJob in _settingsService.GetJobs().OrderBy(i => i.Name))
            {
                // The tag holds the job so the prompt's result can be cast back to Job. A null
                // result means no job was chosen and ends the function.
                buttons.Add(new ButtonChoice { Label = tempJob.Name, Tag = tempJob });
            }

            var button = await _inputDialogService.OpenButtonPromptAsync(ButtonFunctions.SelectAJob, buttons);

            if (button == null)
            {
                return false;
            }

            var jobId = ((Job)button).Id;

            // ShiftNumber comes from GetNextShiftNumber on the labor employee, and DeviceId is the
            // host's device number.
            var clockIn = new Clockin
            {
                DeviceId = _deviceHost.Number,
                EmployeeId = employee.Id,
                JobId = jobId,
                ShiftId = Guid.NewGuid(),
                ShiftNumber = employee.GetNextShiftNumber(),
                Time = DateTimeOffset.Now
            };

            // The handler reports true once ClockInAsync completes, and exceptions from it are not
            // caught here.
            await _laborService.ClockInAsync(clockIn);

            return true;
        }

    }
}
