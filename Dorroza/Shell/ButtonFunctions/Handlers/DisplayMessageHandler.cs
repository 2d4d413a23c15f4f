/*
 * Shows the message text from the button's parameters in a dialog and reports true once the prompt
 * completes. Because the typed base class requires parameters, a button without them throws before
 * this handler runs.
 */
using Dorroza.Components.Device;
using Dorroza.Settings.Layout.Controls.ButtonFunctions;
using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Shell.ButtonFunctions.Handlers
{
    internal class DisplayMessageHandler : ButtonFunctionHandler<DisplayMessageParameters>
    {
        private readonly IMessageDialogService _messageDialogService;

        public DisplayMessageHandler(IMessageDialogService messageDialogService)
            : base(ButtonFunctionNames.DisplayMessage)
        {
            _messageDialogService = messageDialogService;
        }


        protected override async Task<bool> InvokeAsync(DisplayMessageParameters functionParameters)
        {
            await _messageDialogService.PromptAsync(functionParameters.Message);

            return true;
        }
    }
}
