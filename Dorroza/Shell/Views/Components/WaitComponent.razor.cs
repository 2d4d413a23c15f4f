/*
 * Shows a large, continuously spinning progress circle in the primary color, centered in a stack,
 * as a waiting indicator. Its only input is Height, which can fix the stack's height so the
 * indicator reserves a set amount of vertical space.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Views.Components;

public class WaitComponent : ComponentBase
{
    [Parameter]
    public int Height { get; set; }

    /// <summary>
    /// This follows the same rule as ErrorComponent. A positive Height such as 120 becomes "height:
    /// 120px;", while zero, the default, or a negative value leaves the style empty, and the stack
    /// shrinks to fit the spinner.
    /// </summary>
    public string Style => Height > 0 ? $"height: {Height}px;" : "";

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MudBlazor.MudStack>(0);
        __builder.AddAttribute(1, "AlignItems", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<MudBlazor.AlignItems>>(new global::System.Nullable<global::MudBlazor.AlignItems>(global::MudBlazor.AlignItems.Center)));
        __builder.AddAttribute(2, "Justify", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<MudBlazor.Justify>>(new global::System.Nullable<global::MudBlazor.Justify>(global::MudBlazor.Justify.Center)));
        __builder.AddAttribute(3, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(this.Style));
        __builder.AddAttribute(4, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<MudBlazor.MudProgressCircular>(5);
            __builder2.AddAttribute(6, "Color", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(global::MudBlazor.Color.Primary));
            // In indeterminate mode the circle keeps spinning without showing a progress value,
            // since this component is given no completion amount.
            __builder2.AddAttribute(7, "Indeterminate", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            __builder2.AddAttribute(8, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Size>(global::MudBlazor.Size.Large));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }
}
