/*
 * Renders one screen panel as a sized div holding one child component per supported control.
 * OnParametersSet resolves the panel by id, first from UIState's loaded panels and only then from
 * the screen view service. BuildRenderTree reads that panel for the container style and for the
 * control list. Style reads Panel, so it can only be evaluated after OnParametersSet has set a
 * panel. The Popup flag changes only positioning: size and color are kept in both modes.
 */
using Dorroza.Shell.TemporarySettings.PanelControls;
using Dorroza.Shell.Views.Bases;
using Dorroza.Shell.Models.ScreenViews;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Serilog;
using Dorroza.Shell.Services.Views;

namespace Dorroza.Shell.Views.Components
{
    public partial class PanelComponent : BaseComponent
    {
        ///////////////////////////////////////////
        // Services
        ///////////////////////////////////////////
        #region Services

        [Inject]
        public IScreenViewService ScreenViewService { get;  set; }

        #endregion



        /////////////////////////////////////////// 
        // Parameters
        ///////////////////////////////////////////
        #region Parameters


        [Parameter]
        public Guid PanelId { get; set; }

        /// <summary>
        /// When true, Style leaves out absolute positioning so the panel flows inside whatever
        /// hosts it, as PopupPanelComponent does.
        /// </summary>
        [Parameter]
        public bool Popup { get; set; } = false;

        #endregion



        ///////////////////////////////////////////
        // Variables
        ///////////////////////////////////////////
        #region  Variables

        private PanelView Panel { get; set; } = null;

        #endregion


        /////////////////////////////////////////// 
        // Lifecycle
        ///////////////////////////////////////////
        #region Lifecycle

        protected override void OnParametersSet()
        {
            base.OnParametersSet();

            // The loaded-panel lookup wins: the service is asked only when UIState returns null
            // for this id.
            Panel = UIState.GetLoadedPanel(this.PanelId);

            if (Panel == null)
            {
                Panel = ScreenViewService.GetPanelView(this.PanelId);
            }
        }

        #endregion


        /////////////////////////////////////////// 
        // Rendering
        ///////////////////////////////////////////
        #region Rendering

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The container's size, position and background all come from the Style property,
            // computed from the panel resolved in OnParametersSet.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", Style);

            // one component per control
            foreach (PanelControl control in Panel.Controls)
            {
                // The type tests run in order and stop at the first match. A control of any type
                // not listed here adds nothing to the tree. Each branch keeps its own fixed
                // sequence numbers, which every loop iteration reuses as the render tree diff
                // expects.
                if (control is Button button)
                {
                    builder.OpenComponent<PanelControls.ButtonComponent>(2);
                    builder.AddAttribute(3, "Settings", button);
                    builder.CloseComponent();
                }
                else if (control is Clock clock)
                {
                    builder.OpenComponent<PanelControls.ClockComponent>(4);
                    builder.AddAttribute(5, "Settings", clock);
                    builder.CloseComponent();
                }
                else if (control is Label label)
                {
                    builder.OpenComponent<PanelControls.LabelComponent>(6);
                    builder.AddAttribute(7, "Settings", label);
                    builder.CloseComponent();
                }
                else if (control is PartyQueue partyQueue)
                {
                    builder.OpenComponent<PanelControls.PartyQueueComponent>(8);
                    builder.AddAttribute(9, "Settings", partyQueue);
                    builder.CloseComponent();
                }
                else if (control is TemporarySettings.PanelControls.PartyNavigator partyNavigator)
                {
                    // The settings type in the test above carries its full namespace because
                    // PartyNavigator here also names the namespace of this component.
                    builder.OpenComponent<PartyNavigator.PartyNavigatorComponent>(10);
                    builder.AddAttribute(11, "Settings", partyNavigator);
                    builder.CloseComponent();
                }
                else if (control is ProductionQueue productionQueue)
                {
                    builder.OpenComponent<PanelControls.ProductionQueueComponent>(12);
                    builder.AddAttribute(13, "Settings", productionQueue);
                    builder.CloseComponent();
                }
                else if (control is TemporarySettings.PanelControls.MenuNavigator menuNavigator)
                {
                    builder.OpenComponent<MenuNavigator.MenuNavigatorComponent>(14);
                    builder.AddAttribute(15, "Settings", menuNavigator);
                    builder.CloseComponent();
                }
            }

            builder.CloseElement();
        }

        #endregion


        /////////////////////////////////////////// 
        // Calculations
        ///////////////////////////////////////////
        #region Calculations
        public bool Visible { get; set; }


        /// <summary>
        /// Example: Width 300, Height 200, Left 10, Top 20, Color "#fff" and Popup false give
        /// "width: 300px; height: 200px; margin: 0px; position: absolute; left: 10px; top: 20px;
        /// background-color: #fff;".
        /// </summary>
        public string Style
        {
            get
            {
                string style = $"width: {Panel.Width}px; height: {Panel.Height}px; margin: 0px; ";

                // position absolute
                if (!Popup)
                {
                    style += $"position: absolute; left: {Panel.Left}px; top: {Panel.Top}px; ";
                }

                // color?
                if (!string.IsNullOrEmpty(Panel.Color))
                {
                    // A null or empty Color adds no background declaration at all. The trailing
                    // semicolon matters here because this is the last rule appended.
                    style += "background-color: " + Panel.Color + ";";
                }

                return style;
            }
        }

        #endregion

    }
}
