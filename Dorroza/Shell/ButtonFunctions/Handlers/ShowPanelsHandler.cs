/*
 * Shows the panels listed in the button's parameters, passing the SaveCurrent flag through
 * unchanged. The UI call is synchronous and the zero delay is already complete, so the method
 * finishes without yielding and always returns true.
 */
using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Shell.Services.UI;

namespace Dorroza.Shell.ButtonFunctions.Handlers
{
    internal class ShowPanelsHandler : ButtonFunctionHandler<ShowPanelsParameters>
    {
        private readonly IUIState _uIState;

        public ShowPanelsHandler(IUIState uIState) : base("ShowPanels")
        {
            _uIState = uIState;
        }

        protected override async Task<bool> InvokeAsync(ShowPanelsParameters functionParameters)
        {
            await Task.Delay(0);
            _uIState.ShowPanels(functionParameters.PanelIds, functionParameters.SaveCurrent);
            return true;
        }
    }
}
