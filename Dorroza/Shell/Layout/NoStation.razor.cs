/*
 * Shows a no-station screen inside the Landscape layout. Landscape's Body slot receives a centred
 * stack holding a large default-coloured icon and a bold message from the resources. Filters and
 * Metrics are not passed, so those slots render nothing, while Landscape's own top bar, scroll
 * forwarding and height measurement still run.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Layout;

public class NoStation : ComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Wrapping the message in Landscape keeps its top bar, with the station menu, device name,
        // clock and network monitor, available on this screen.
        __builder.OpenComponent<global::Dorroza.Shell.Layout.Landscape>(0);
        __builder.AddAttribute(1, "Body", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenElement(2, "div");
            // This uses the same centring classes and full-size style as Empty's container. Unlike
            // Empty, it does not call LayoutService.Initialized(); here Landscape reports the
            // layout with a measured height.
            __builder2.AddAttribute(3, "class", "pa-0 ma-0 justify-center align-content-center d-flex flex-wrap");
            __builder2.AddAttribute(4, "style", "width: 100%; height: 100%;");
            __builder2.OpenComponent<global::MudBlazor.MudStack>(5);
            __builder2.AddComponentParameter(6, "AlignItems", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<global::MudBlazor.AlignItems>>(global::MudBlazor.AlignItems.Center));
            __builder2.AddAttribute(7, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<global::MudBlazor.MudIcon>(8);
                // The icon is given as inline SVG markup rather than a named Icons constant, and
                // MudIcon renders that markup as the icon's content.
                __builder3.AddComponentParameter(9, "Icon", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>("<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><path d=\"M19,6v10.5l1.95,1.95C20.98,18.3,21,18.15,21,18V6c0-1.1-0.9-2-2-2H6.5l2,2H19z\"/><path d=\"M3.22,3.32L1.95,4.59L3,5.64L3,18c0,1.1,0.9,2,2,2h12.36l2.06,2.06l1.27-1.27L3.22,3.32z M15,18H5V7.64L15.36,18H15z\"/></g></g>"));
                __builder3.AddComponentParameter(10, "Style", (object)"font-size: 9rem;");
                // Uses the default colour, where DeviceInvalid uses the error colour for its
                // warning icon.
                __builder3.AddComponentParameter(11, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(global::MudBlazor.Color.Default));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(12, "\n                ");
                __builder3.OpenComponent<global::MudBlazor.MudText>(13);
                __builder3.AddComponentParameter(14, "Class", (object)"mb-8");
                __builder3.AddComponentParameter(15, "Typo", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Typo>(global::MudBlazor.Typo.h4));
                __builder3.AddAttribute(16, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.OpenElement(17, "b");
                    // The message text comes from the shell's resource strings, so its wording
                    // follows the active resource culture.
                    __builder4.AddContent(18, global::Dorroza.Shell.Resources.NoStation);
                    __builder4.CloseElement();
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            __builder2.CloseElement();
        }
        ));
        __builder.CloseComponent();
    }
}
