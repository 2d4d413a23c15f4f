/*
 * Hosts a panel inside a MudBlazor dialog by rendering a PanelComponent with the given id and
 * Popup set. As a result the panel keeps its width, height and color but drops its absolute left
 * and top, and sits inside a div styled by a CSS class.
 */
using Dorroza.Shell.Views.Bases;
using MudBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Serilog;
using Dorroza.Shell.Services.InputDialog;

namespace Dorroza.Shell.Views.Components
{
    public partial class PopupPanelComponent : ComponentBase
    {
        /////////////////////////////////////////// 
        // Parameters
        ///////////////////////////////////////////
        #region Parameters
        [Parameter]
        public Guid PanelId { get; set; }

        #endregion


        /////////////////////////////////////////// 
        // Cascading Parameters
        ///////////////////////////////////////////
        #region Cascading Parameters
        [CascadingParameter] IMudDialogInstance MudDialog { get; set; } = null!;
        #endregion


        /////////////////////////////////////////// 
        // Rendering
        ///////////////////////////////////////////
        #region Rendering
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // The class gives the popup wrapper its styling, since the inner panel no longer
            // places itself.
            builder.AddAttribute(1, "class", "dorroza-popup-panel");

            // the panel itself, not positioned
            builder.OpenComponent<PanelComponent>(2);
            builder.AddAttribute(3, "PanelId", PanelId);
            // Popup true makes PanelComponent.Style leave out "position: absolute" and the
            // left/top offsets.
            builder.AddAttribute(4, "Popup", true);
            builder.CloseComponent();

            builder.CloseElement();
        }
        #endregion
    }
}
