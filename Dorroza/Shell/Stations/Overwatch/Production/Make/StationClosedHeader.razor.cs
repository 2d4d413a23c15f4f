/*
 * Renders a fixed table row announcing that the station is closed. The row is a single cell
 * holding a vertically stacked, centred large faded icon above bold closed-station text. It takes
 * no parameters and holds no state, so its output depends only on the resource string.
 */
using Microsoft.AspNetCore.Components;
using Dorroza.State;
using Microsoft.Extensions.Logging;
using MudBlazor;
using Microsoft.AspNetCore.Components.Rendering;

namespace Dorroza.Shell.Stations.Overwatch.Production.Make
{
    public class StationClosedHeader : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "tr");
            __builder.OpenElement(1, "td");
            // Without Row, the stack lays its children out top to bottom, and my-8 adds generous
            // vertical margin so the notice stands apart in an otherwise empty table body.
            __builder.OpenComponent<MudBlazor.MudStack>(2);
            __builder.AddComponentParameter(3, "AlignItems", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(new global::System.Nullable<global::MudBlazor.AlignItems>(global::MudBlazor.AlignItems.Center)));
            __builder.AddComponentParameter(4, "Class", "my-8");
            __builder.AddAttribute(5, "ChildContent", (RenderFragment)((__builder2) => {
                __builder2.OpenComponent<MudBlazor.MudIcon>(6);
                __builder2.AddComponentParameter(7, "Icon", @"<path d=""M0 0h24v24H0z"" fill=""none""/><path d=""M1 21h22L12 2 1 21zm12-3h-2v-2h2v2zm0-4h-2v-4h2v4z""/>");
                __builder2.AddComponentParameter(8, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Size.Large));
                // Half opacity keeps the icon secondary to the text; the closing banner uses the
                // same icon and opacity and differs only in size.
                __builder2.AddComponentParameter(9, "Style", "opacity: 0.5;");
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(10, "\n            ");
                __builder2.OpenComponent<MudBlazor.MudText>(11);
                __builder2.AddComponentParameter(12, "Typo", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Typo.body1));
                __builder2.AddAttribute(13, "ChildContent", (RenderFragment)((__builder3) => {
                    __builder3.OpenElement(14, "b");
                    // Bold body1 text makes this final closed state larger than the body2 text of
                    // the closing banner.
                    __builder3.AddContent(15, Resources.StationClosed);
                    __builder3.CloseElement();
                }));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
