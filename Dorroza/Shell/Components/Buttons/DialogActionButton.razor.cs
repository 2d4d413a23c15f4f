/*
 * Renders a large KonButton with fixed "px-8 py-3" padding in front of any caller classes. Color,
 * Disabled, StartIcon, Variant and the content are passed through, and the parameterless OnClick
 * is adapted to the inner button's mouse-event callback.
 */
using Microsoft.AspNetCore.Components;
using Dorroza.Components.Device;
using MudBlazor;
using Microsoft.AspNetCore.Components.Web;

namespace Dorroza.Shell.Components.Buttons;

public class DialogActionButton : ComponentBase
{
    #region Parameters
    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter]
    public Color Color { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public EventCallback OnClick { get; set; }

    [Parameter]
    public string StartIcon { get; set; }

    [Parameter]
    public string Class { get; set; } = "";

    [Parameter]
    public Variant Variant { get; set; } = Variant.Filled;

    #endregion

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<global::Dorroza.Components.Device.KonButton>(0);
        __builder.AddComponentParameter(1, "Class", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(("px-8 py-3 " + Class)));
        __builder.AddComponentParameter(2, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(Color));
        __builder.AddComponentParameter(3, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Boolean>(Disabled));
        // The parameterless callback is wrapped in an EventCallback of MouseEventArgs so KonButton
        // can invoke it; the mouse arguments are dropped.
        __builder.AddComponentParameter(4, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnClick)));
        // Size is always Large and cannot be set by the caller.
        __builder.AddComponentParameter(5, "Size", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Size>(global::MudBlazor.Size.Large));
        __builder.AddComponentParameter(6, "StartIcon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(StartIcon));
        __builder.AddComponentParameter(7, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Variant>(Variant));
        __builder.AddAttribute(8, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddContent(9, ChildContent);
        }
        ));
        __builder.CloseComponent();
    }
}
