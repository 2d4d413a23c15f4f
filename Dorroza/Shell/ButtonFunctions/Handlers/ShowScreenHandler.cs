/*
 * Switches the UI to the screen whose id is set in the button's parameters, awaits the UI state
 * and then returns true; an exception from the screen change propagates to the caller.
 */
using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Shell.Services.UI;

namespace Dorroza.Shell.ButtonFunctions.Handlers
{
    internal class ShowScreenHandler : ButtonFunctionHandler<ShowScreenParameters>
    {
        private readonly IUIState _uIState;

        public ShowScreenHandler(IUIState uIState) : base("ShowScreen")
        {
            _uIState = uIState;
        }

        protected override async Task<bool> InvokeAsync(ShowScreenParameters functionParameters)
        {
            await _uIState.ShowScreenAsync(functionParameters.ScreenId);
            return true;
        }
    }
}
