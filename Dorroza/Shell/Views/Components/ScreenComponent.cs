/*
 * Displays the current screen. On parameter set it subscribes to UIState.ScreenChanged and asks
 * UIState to load a fixed screen id. The handler stores the screen from the event and re-renders
 * through InvokeAsync, so a change raised off the renderer's context is marshalled back. Until a
 * screen arrives a loading message is shown. After that, each visible panel becomes a
 * PanelComponent, followed by a toolbar.
 */
using Dorroza.Shell.Models.ScreenViews;
using Dorroza.Shell.Services.UI;
using Dorroza.Shell.Views.Bases;
using Microsoft.AspNetCore.Components.Rendering;
using Serilog;

namespace Dorroza.Shell.Views.Components
{
    public partial class ScreenComponent : BaseComponent
    {
        ///////////////////////////////////////////
        // Variables
        ///////////////////////////////////////////
        #region Variables
        public ScreenView Screen { get; set; }

        /// <summary>
        /// Example: Width 1024, Height 768 and no Color give "width: 1024px; height: 768px; margin:
        /// 0px; background-color: " followed by the theme's BackgroundGrey and ";".
        /// </summary>
        public string Style
        {
            get
            {
                string style = $"width: {Screen.Width}px; height: {Screen.Height}px; margin: 0px; ";

                if (!string.IsNullOrEmpty(Screen.Color))
                {
                    style += "background-color: " + Screen.Color + ";";
                }
                else
                {
                    style += "background-color: " + UIState.Theme.BackgroundGrey + ";";
                }

                return style;
            }
        }
        #endregion


        /////////////////////////////////////////// 
        // Lifecycle
        ///////////////////////////////////////////
        #region Lifecycle
        protected override void OnParametersSet()
        {
            // Subscribing before LoadScreen lets a ScreenChanged raised by the load, even one
            // raised synchronously inside the call, reach this component.
            base.OnParametersSet();

            // subscribe to screen change
            UIState.ScreenChanged += UIState_ScreenChanged;

            // load a temp screen
            UIState.LoadScreen(TemporarySettingsIds.LimitedServiceScreen);
        }
        #endregion

        /////////////////////////////////////////// 
        // Events
        ///////////////////////////////////////////
        #region Events
        private void UIState_ScreenChanged(object? sender, ScreenChangedEventArgs e)
        {
            // screen
            Screen = e.Screen;

            // refresh the page
            InvokeAsync(StateHasChanged);
        }

        #endregion


        /////////////////////////////////////////// 
        // Rendering
        ///////////////////////////////////////////
        #region Rendering
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Screen stays null until the first ScreenChanged event sets it.
            if (Screen == null)
            {
                // The b- attribute in this markup is Blazor's scoped CSS marker, written by hand
                // so the component's isolated styles still match.
                builder.AddMarkupContent(0, "<div class=\"loading\" b-cdemfdbi2j><span b-cdemfdbi2j>Loading screen.</span></div>");
            }
            else
            {
                builder.OpenElement(1, "div");
                builder.AddAttribute(2, "style", Style);
                builder.AddAttribute(3, "class", "dorroza-screen");
                // The same scope marker is added to the screen div so scoped CSS rules apply to
                // it.
                builder.AddAttribute(4, "b-cdemfdbi2j");

                // visible panels only
                foreach (PanelView panel in Screen.Panels.Where(p => p.Visible))
                {
                    // Only the id is passed. PanelComponent looks the panel up again itself,
                    // preferring UIState's loaded panels.
                    builder.OpenComponent<PanelComponent>(5);
                    builder.AddAttribute(6, "PanelId", panel.Id);
                    builder.CloseComponent();
                }

                builder.CloseElement();

                // The toolbar is a sibling placed after the screen div, not inside it, and appears
                // only once a screen is loaded.
                builder.OpenComponent<ToolbarComponent>(8);
                builder.CloseComponent();
            }
        }
        #endregion
    }
}
