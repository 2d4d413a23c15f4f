/*
 * Opens the keyboard dialog with an initial value and button label, waits for it to close, and
 * returns either the edited text or, on cancel or no result, the value it was given.
 */
using MudBlazor;
namespace Dorroza.Shell.Dialogs.Keyboard
{
    internal class KeyboardService(IDialogService dialogService) : IKeyboardService
    {
        private readonly IDialogService _dialogService = dialogService;

        public async Task<string> OpenKeyboardAsync(string title, string value, string buttonLabel = "")
        {
            var parameters = new DialogParameters();
            // These keys must match the dialog's parameter property names, since MudBlazor binds
            // parameters by name.
            parameters.Add("Value", value);
            parameters.Add("ButtonLabel", buttonLabel);

            var dialog = await _dialogService.ShowAsync<KeyboardDialog>(title, parameters, Constants.DialogConstants.OptionsWithTitle);
            var result = await dialog.Result;

            // A canceled or missing result returns the caller's original value unchanged.
            if (result == null || result.Canceled)
            {
                return value;
            }

            return (string)result.Data;
        }
    }
}
