/*
 * Renders a StateActionButton for finishing every order at once. It passes FinishAllConfirm as the
 * Confirmation function and FinishAllAsync as the click handler, and forwards the caller's
 * Variant, Size, Class, Style and FullWidth. FinishAllConfirm shows a confirm dialog and returns
 * its answer. FinishAllAsync calls FinishAllService. When the caller gives no content, the
 * FinishAll resource text becomes the label.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Services;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Threading.Tasks;

namespace Dorroza.Shell.Components.Buttons;

public class FinishAllOrdersButton : ComponentBase
{
    #region Injects
    [Inject]
    private IMessageDialogService MessageDialogService
    {
        get; set;
    }

    [Inject]
    private IFinishAllService FinishAllService
    {
        get; set;
    }
    #endregion

    #region Parameters
    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter]
    public string Class { get; set; } = "";

    /// <summary>
    /// Defaults to Large, unlike a plain MudBlazor button, whose size the caller would otherwise
    /// need to set.
    /// </summary>
    [Parameter]
    public Size Size { get; set; } = Size.Large;

    [Parameter]
    public string Style { get; set; } = "";

    [Parameter]
    public bool FullWidth { get; set; }

    [Parameter]
    public Variant Variant { get; set; } = Variant.Filled;
    #endregion

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<global::Dorroza.Shell.Components.Buttons.StateActionButton>(0);
        __builder.AddComponentParameter(1, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Variant>(Variant));
        __builder.AddComponentParameter(2, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, FinishAllAsync)));
        // The delegate is passed to StateActionButton as it is; this component never calls it
        // itself.
        __builder.AddComponentParameter(3, "Confirmation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Func<global::System.Threading.Tasks.Task<global::System.Boolean>>>(new global::System.Func<global::System.Threading.Tasks.Task<global::System.Boolean>>(FinishAllConfirm)));
        __builder.AddComponentParameter(4, "Size", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Size>(Size));
        __builder.AddComponentParameter(5, "Class", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(Class));
        __builder.AddComponentParameter(6, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(Style));
        __builder.AddComponentParameter(7, "FullWidth", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Boolean>(FullWidth));
        __builder.AddAttribute(8, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            // Caller content replaces the default label entirely; the two are never combined.
            if (ChildContent != null)
            {
                __builder2.AddContent(9, ChildContent);
            }
            else
            {
                __builder2.AddContent(10, Resources.FinishAll);
            }
        }
        ));
        __builder.CloseComponent();
    }

    /// <summary>
    /// Returns whatever PromptConfirmAsync yields for the FinishAllOrdersConfirm text.
    /// </summary>
    private async Task<bool> FinishAllConfirm()
    {
        return await MessageDialogService.PromptConfirmAsync(Resources.FinishAllOrdersConfirm);
    }

    /// <summary>
    /// Takes no arguments and keeps no state here, so nothing on this component changes when the
    /// service call completes.
    /// </summary>
    private async Task FinishAllAsync()
    {
        await FinishAllService.FinishAllAsync();
    }
}
