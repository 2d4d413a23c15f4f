/*
 * Shows an error message in a red alert centered within a stack, optionally followed by a retry
 * button. The parent supplies Message, an optional fixed Height and an optional OnTryAgain action.
 * BuildRenderTree reads all three on each render, so changing a parameter redraws the alert and
 * decides again whether the button appears.
 */
using Dorroza.Shell.Views.Bases;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Views.Components;

public class ErrorComponent : ComponentBase
{
    [Parameter]
    public int Height { get; set; }

    /// <summary>
    /// Optional. When it is left null the retry button is not rendered at all.
    /// </summary>
    [Parameter]
    public Action OnTryAgain { get; set;  }

    /// <summary>
    /// Turns a positive Height into an inline CSS height, so 240 gives "height: 240px;". Zero, the
    /// default, or a negative value yields an empty style, and the stack then sizes to its content.
    /// </summary>
    public string Style => Height > 0 ? $"height: {Height}px;" : "";

    [Parameter]
    public string Message { get; set; } = "";

    /// <summary>
    /// The integer passed to each call is a sequence number that lets rendering match nodes between
    /// renders. Keep each number fixed and unique when adding or moving elements.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MudBlazor.MudStack>(0);
        __builder.AddAttribute(1, "AlignItems", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<MudBlazor.AlignItems>>(new global::System.Nullable<global::MudBlazor.AlignItems>(global::MudBlazor.AlignItems.Center)));
        __builder.AddAttribute(2, "Justify", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<MudBlazor.Justify>>(new global::System.Nullable<global::MudBlazor.Justify>(global::MudBlazor.Justify.Center)));
        __builder.AddAttribute(3, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(this.Style));
        __builder.AddAttribute(4, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<MudBlazor.MudAlert>(5);
            __builder2.AddAttribute(6, "Severity", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Severity>(global::MudBlazor.Severity.Error));
            __builder2.AddAttribute(7, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.AddContent(8, this.Message);
            }
            ));
            __builder2.CloseComponent();
            // This is checked on every render, so supplying or clearing the callback later adds or
            // removes the button.
            if (this.OnTryAgain is not null)
            {
                __builder2.OpenComponent<Dorroza.Shell.Views.Bases.BaseButton>(9);
                __builder2.AddAttribute(10, "TitleCase", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                // The plain action is wrapped in an EventCallback with this component as receiver,
                // so this component renders again after each click.
                __builder2.AddAttribute(11, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, this.OnTryAgain)));
                __builder2.AddAttribute(12, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    // The button label is taken from the App resource class rather than written
                    // inline.
                    __builder3.AddContent(13, Dorroza.Shell.Resources.App.TryAgain);
                }
                ));
                __builder2.CloseComponent();
            }
        }
        ));
        __builder.CloseComponent();
    }
}
