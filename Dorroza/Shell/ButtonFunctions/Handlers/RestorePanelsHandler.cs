/*
 * Restores the UI panels through the UI state when the button is pressed, awaits the restore and
 * always reports success; exceptions from the restore propagate.
 */
using Dorroza.Shell.Services.UI;

namespace Dorroza.Shell.ButtonFunctions.Handlers
{
    internal class RestorePanelsHandler : ButtonFunctionHandler
    {
        private readonly IUIState _uIState;

        public RestorePanelsHandler(IUIState uIState) : base("RestorePanels")
        {
            _uIState = uIState;
        }

        protected override async Task<bool> InvokeAsync()
        {
            await _uIState.RestorePanelsAsync();
            return true;
        }
    }
}
