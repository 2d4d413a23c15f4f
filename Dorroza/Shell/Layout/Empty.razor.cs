/*
 * Centres any child content inside a full-width, full-height flex container using a centre-aligned
 * MudStack. When the component initializes it reports to LayoutService that a layout is ready.
 */
using Dorroza.Shell.Services;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Layout;

public class Empty : ComponentBase
{
    [Parameter] public RenderFragment ChildContent { get; set; }

    [Inject] private ILayoutService LayoutService { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "pa-0 ma-0 justify-center align-content-center d-flex flex-wrap");
        __builder.AddAttribute(2, "style", "width: 100%; height: 100%;");
        __builder.OpenComponent<global::MudBlazor.MudStack>(3);
        __builder.AddComponentParameter(4, "AlignItems", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<global::MudBlazor.AlignItems>>(global::MudBlazor.AlignItems.Center));
        __builder.AddAttribute(5, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            // A null ChildContent adds nothing, leaving an empty centred container.
            __builder2.AddContent(6, ChildContent);
        }
        ));
        __builder.CloseComponent();
        __builder.CloseElement();
    }

    /// <summary>
    /// Calls the parameterless Initialized overload once per instance, before the first render.
    /// Unlike Landscape, it reports no measured height.
    /// </summary>
    protected override void OnInitialized()
        => LayoutService.Initialized();
}
