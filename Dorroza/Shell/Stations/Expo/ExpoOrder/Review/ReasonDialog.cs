/*
 * Lets the user pick one rejection reason from a supplied list. Each reason becomes a large filled
 * button in a scrollable stack. Choosing a reason closes the dialog with that Reason as its
 * result. The Cancel action cancels the dialog instead. The opener passes Reasons and reads the
 * chosen value from the dialog result.
 */
using Dorroza.Components.Device;
using Dorroza.Settings.Site;
using Dorroza.Shell.Components.Buttons;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Stations.Expo.ExpoOrder.Review;

public class ReasonDialog : ComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MudDialog>(0);
        __builder.AddComponentParameter(1, "Style", "max-width: 850px;");
        __builder.AddAttribute(2, "TitleContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<MudText>(3);
            __builder2.AddComponentParameter(4, "Typo", Typo.h5);
            __builder2.AddAttribute(5, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.AddContent(6, Resources.RejectReason);
            }));
            __builder2.CloseComponent();
        }));
        __builder.AddAttribute(7, "DialogContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<KonStack>(8);
            // Caps the list at 600px and scrolls it vertically, so a long list of reasons does not
            // push the action buttons off screen.
            __builder2.AddComponentParameter(9, "Style", "max-height: 600px; overflow-y: auto;");
            __builder2.AddAttribute(10, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                // Reasons is enumerated again on every render. A null value throws; an empty
                // sequence leaves only the Cancel action.
                foreach (var reason in Reasons)
                {
                    __builder3.OpenComponent<StateActionButton>(11);
                    __builder3.AddComponentParameter(12, "Variant", MudBlazor.Variant.Filled);
                    __builder3.AddComponentParameter(13, "Color", MudBlazor.Color.Dark);
                    __builder3.AddComponentParameter(14, "Size", MudBlazor.Size.Large);
                    // The lambda captures the foreach variable, which is a fresh variable on each
                    // iteration, so each button selects its own reason.
                    __builder3.AddComponentParameter(15, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => Select(reason)));
                    __builder3.AddComponentParameter(16, "Class", "px-12 py-5 my-1");
                    // white-space normal with !important lets long reason names wrap inside the
                    // fixed 250px width instead of overflowing it.
                    __builder3.AddComponentParameter(17, "Style", "width: 250px; white-space: normal !important;");
                    __builder3.AddAttribute(18, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.AddContent(19, reason.Name);
                    }));
                    __builder3.CloseComponent();
                }
            }));
            __builder2.CloseComponent();
        }));
        __builder.AddAttribute(20, "DialogActions", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<DialogActionButton>(21);
            __builder2.AddComponentParameter(22, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, Cancel));
            __builder2.AddAttribute(23, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.AddContent(24, Resources.Cancel);
            }));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }
    #region Parameters

    /// <summary>
    /// Required; no default collection is supplied, so the opener must set it.
    /// </summary>
    [Parameter]
    public IEnumerable<Reason> Reasons { get; set; } = null!;

    /// <summary>
    /// Cascaded by MudBlazor when the component is shown as a dialog; Cancel and Select both depend
    /// on it.
    /// </summary>
    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = null!;

    #endregion

    #region Implementation

    private void Cancel()
    {
        // Cancels, so the opener gets a canceled result and no Reason.
        MudDialog.Cancel();
    }
    private void Select(Reason reason)
    {
        // Closes with the chosen Reason as the result data, typed as Reason.
        MudDialog.Close<Reason>(reason);
    }

    #endregion
}
