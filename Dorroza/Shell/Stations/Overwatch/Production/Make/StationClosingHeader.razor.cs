/*
 * Renders the table row shown while a station is closing but still has items in progress. The row
 * is a three-column cell with a horizontal, centred stack of a small faded icon and bold
 * closing-station text. It has no parameters or state. Compared with the closed-station row, it is
 * more compact: a row layout, a small icon, body2 text and less vertical margin.
 */
using Microsoft.AspNetCore.Components;
using Dorroza.State;
using Microsoft.Extensions.Logging;
using MudBlazor;
using Microsoft.AspNetCore.Components.Rendering;

namespace Dorroza.Shell.Stations.Overwatch.Production.Make
{
    public class StationClosingHeader : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "tr");
            __builder.OpenElement(1, "td");
            // Spanning three columns lets the centred banner run across the full width above the
            // count rows that follow it.
            __builder.AddAttribute(2, "colspan", "3");
            __builder.OpenComponent<MudBlazor.MudStack>(3);
            // Row plus Justify.Center places the icon and text side by side in the middle of the
            // cell, while AlignItems.Center lines them up vertically.
            __builder.AddComponentParameter(4, "Row", true);
            __builder.AddComponentParameter(5, "AlignItems", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(new global::System.Nullable<global::MudBlazor.AlignItems>(global::MudBlazor.AlignItems.Center)));
            __builder.AddComponentParameter(6, "Class", "my-4");
            __builder.AddComponentParameter(7, "Justify", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(new global::System.Nullable<global::MudBlazor.Justify>(global::MudBlazor.Justify.Center)));
            __builder.AddAttribute(8, "ChildContent", (RenderFragment)((__builder2) => {
                __builder2.OpenComponent<MudBlazor.MudIcon>(9);
                __builder2.AddComponentParameter(10, "Icon", @"<path d=""M0 0h24v24H0z"" fill=""none""/><path d=""M1 21h22L12 2 1 21zm12-3h-2v-2h2v2zm0-4h-2v-4h2v4z""/>");
                __builder2.AddComponentParameter(11, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Size.Small));
                __builder2.AddComponentParameter(12, "Style", "opacity: 0.5;");
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(13, "\n            ");
                __builder2.OpenComponent<MudBlazor.MudText>(14);
                __builder2.AddComponentParameter(15, "Typo", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Typo.body2));
                __builder2.AddAttribute(16, "ChildContent", (RenderFragment)((__builder3) => {
                    __builder3.OpenElement(17, "b");
                    // Smaller body2 text than the closed notice, since here the count rows still
                    // follow below this banner.
                    __builder3.AddContent(18, Resources.StationClosing);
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
