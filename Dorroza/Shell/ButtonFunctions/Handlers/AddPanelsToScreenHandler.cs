/*
 * Shows each panel listed in the button's parameters on the current screen. For each id it takes
 * the panel already loaded in the UI state, or the screen view service's panel when none is
 * loaded. It makes that panel visible, hides each other visible panel whose rectangle overlaps it,
 * registers a newly loaded panel with the UI state and raises a screen change notice. Panels are
 * handled in list order, so a later panel can hide one shown earlier in the same call. An unknown
 * id stops the loop with an error prompt and false, and panels already processed stay shown.
 */
using Dorroza.Components.Device;
using Dorroza.Settings.Layout.Controls.ButtonFunctions;
using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Shell.Models.ScreenViews;
using Dorroza.Shell.Services.UI;
using Dorroza.Shell.Services.Views;

namespace Dorroza.Shell.ButtonFunctions.Handlers
{
    internal class AddPanelsToScreenHandler : ButtonFunctionHandler<AddPanelsToScreenParameters>
    {
        private readonly IMessageDialogService _messageDialogService;
        private readonly IUIState _uIState;
        private readonly IScreenViewService _screenViewService;

        public AddPanelsToScreenHandler(
            IUIState uIState,
            IScreenViewService screenViewService,
            IMessageDialogService messageDialogService)
            : base(ButtonFunctionNames.AddPanelsToScreen)
        {
            _messageDialogService = messageDialogService;
            _uIState = uIState;
            _screenViewService = screenViewService;
        }


        protected override async Task<bool> InvokeAsync(AddPanelsToScreenParameters functionParameters)
        {
            foreach(var panelId in functionParameters.PanelIds)
            {
                var panel = _screenViewService.GetPanelView(panelId);

                // Cheeck to be sure the model exists since it comes from
                // the button.
                if (panel == null)
                {
                    await _messageDialogService.PromptErrorAsync($"Could not find Panel: {panelId.ToString()}");
                    return false;
                }

                // Reusing a loaded panel keeps its current state. The flag records whether the
                // panel still has to be added to the UI state after the overlap pass.
                var panelToShow = _uIState.GetLoadedPanel(panelId);
                var newPanel = panelToShow == null;
                if(newPanel)
                {
                    panelToShow = _screenViewService.GetPanelView(panelId);
                }

                if (panelToShow != null)
                {
                    panelToShow.Visible = true;

                    // Hide any overlapping panel
                    var visiblePanels = _uIState.GetVisiblePanels();

                    foreach (var visPanel in visiblePanels)
                    {
                        if (visPanel.Id != panelToShow.Id)
                        {
                            // Hide rect if it overlaps
                            if (RectOverlap(visPanel, panelToShow))
                            {
                                visPanel.Visible = false;
                            }
                        }
                    }

                    if(newPanel)
                    {
                        // The panel is added only after other panels have been hidden. The false
                        // argument is passed to AddPanel as given.
                        _uIState.AddPanel(panelToShow, false);
                    }

                    _uIState.NotifyScreenChanged(_uIState.CurrentScreen);
                }
            }

            return true;
        }

        /// <summary>
        /// Two panels overlap when their ranges cross on both axes, and edges are inclusive. With A
        /// at Left 0, Width 100 and B at Left 100, the two share x = 100, so touching panels count
        /// as overlapping when their vertical ranges also meet.
        /// </summary>
        static bool RectOverlap(PanelView A, PanelView B)
        {
            // Each axis is tested both ways because either range may contain the other's start.
            // Checking only whether A.Left lies inside B would miss B starting inside A.
            var xOverlap = ValueInRange(A.Left, B.Left, B.Left + B.Width) || ValueInRange(B.Left, A.Left, A.Left + A.Width);
            var yOverlap = ValueInRange(A.Top, B.Top, B.Top + B.Height) || ValueInRange(B.Top, A.Top, A.Top + A.Height);

            return xOverlap && yOverlap;
        }

        static bool ValueInRange(int value, int min, int max)
        {
            return (value >= min) && (value <= max);
        }

    }
}
