/*
 * A base class for views that injects shared services into every derived component: logging, UI
 * state, settings, message dialogs, waiting and button-function processing. It also exposes static
 * helpers that turn panel position, font and border settings into inline CSS strings.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.ButtonFunctions;
using Dorroza.Shell.Models;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Services.UI;
using Dorroza.Shell.TemporarySettings.PanelControls;
using Microsoft.AspNetCore.Components;
using Serilog;
using System.Drawing;

namespace Dorroza.Shell.Views.Bases
{
    public class BaseComponent : ComponentBase
    {
        [Inject] public Serilog.ILogger Logger { get; set; }
        [Inject] public IUIState UIState { get; set; }
        [Inject] public IButtonFunctionProcessor ButtonFunctionProcessor { get; set; }
        [Inject] public ISettingsService SettingsService { get; set; }
        [Inject] public IMessageDialogService MessageDialogService { get; set; }
        [Inject] public IWaitService WaitService { get; set; }
        /// <summary>
        /// Every instance starts in the Rendered state until something sets it otherwise.
        /// </summary>
        public ComponentState State { get; set; } = ComponentState.Rendered;

        /// <summary>
        /// Places the control absolutely, using its pixel width, height, left and top.
        /// </summary>
        internal static string GetContainerStyle(PanelControl control)
        {
            return $"position: absolute; width: {control.Width}px; height: {control.Height}px; left: {control.Left}px; Left; top: {control.Top}px; margin: 0px;";
        }

        internal static string GetFontStyle(FontProperties properties)
        {
            // A null argument yields an empty string so the result can be concatenated into a
            // style without checks.
            if (properties == null)
            {
                return string.Empty;
            }

            // The size is always written; the color rule is added only when a color string is
            // present.
            string fontStyle = $"font-size: {properties.Size}px;";
            if (!string.IsNullOrEmpty(properties.Color))
            {
                fontStyle += $"color: {properties.Color};";
            }
            return fontStyle;
        }

        internal static string GetBorderStyle(BorderProperties properties)
        {
            if (properties == null)
            {
                return string.Empty;
            }
            else if (properties.Width < 1)
            {
                return string.Empty;
            }

            string borderStyle = $"border: {properties.Width}px solid;";
            if (properties.Color!=null)
            {
                // ColorTranslator turns the color into an HTML color string. For example, width 2
                // with a color of RGB 10,20,30 gives "border: 2px solid;border-color: #0A141E;".
                borderStyle += $"border-color: {ColorTranslator.ToHtml(properties.Color.Value)};";
            }
            return borderStyle;
        }
    }
}
