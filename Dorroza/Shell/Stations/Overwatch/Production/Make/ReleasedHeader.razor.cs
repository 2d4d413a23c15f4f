/*
 * Renders one table row for the released part of a make queue. The row holds a three-column cell
 * with a horizontal stack: a green outlined chip showing the queue's released count, with a
 * tooltip, and beside it the bold, upper-cased released caption. Its only input is the MakeQueue
 * parameter, and it reads ReleasedCount each time it renders, so a fresh count appears whenever
 * the component renders again, for example when its parent re-renders.
 */
using Microsoft.AspNetCore.Components;
using Dorroza.State;
using Microsoft.Extensions.Logging;
using MudBlazor;
using Microsoft.AspNetCore.Components.Rendering;

namespace Dorroza.Shell.Stations.Overwatch.Production.Make
{
    /// <summary>
    /// Holds no state of its own; everything it shows comes from MakeQueue and the resource
    /// strings.
    /// </summary>
    public class ReleasedHeader : ComponentBase
    {
        /// <summary>
        /// Each builder call carries a sequence number that Blazor's diff uses to match frames
        /// between renders. The numbers are fixed per call site and rise in source order, so any
        /// new element needs its own number rather than a reused one.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "tr");
            __builder.OpenElement(1, "td");
            // The cell spans three columns so the stack runs across the row instead of sitting in
            // the first column only.
            __builder.AddAttribute(2, "colspan", "3");
            __builder.AddAttribute(3, "style", "text-align: left; padding-left: 2px;");
            __builder.OpenComponent<MudBlazor.MudStack>(4);
            __builder.AddComponentParameter(5, "Row", true);
            __builder.AddComponentParameter(6, "AlignItems", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(new global::System.Nullable<global::MudBlazor.AlignItems>(global::MudBlazor.AlignItems.Center)));
            __builder.AddComponentParameter(7, "Spacing", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(2));
            __builder.AddAttribute(8, "ChildContent", (RenderFragment)((__builder2) => {
                __builder2.OpenComponent<MudBlazor.MudTooltip>(9);
                // The tooltip shows the same released caption on hover, placed toward the start
                // side of the chip.
                __builder2.AddComponentParameter(10, "Text", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Resources.Released));
                __builder2.AddComponentParameter(11, "Arrow", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(true));
                __builder2.AddComponentParameter(12, "Placement", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Placement.Start));
                __builder2.AddAttribute(13, "ChildContent", (RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<MudBlazor.MudChip<string>>(14);
                    __builder3.AddComponentParameter(15, "Label", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(new global::System.Nullable<global::System.Boolean>(true)));
                    __builder3.AddComponentParameter(16, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(new global::System.Nullable<global::MudBlazor.Size>(global::MudBlazor.Size.Small)));
                    __builder3.AddComponentParameter(17, "Variant", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(new global::System.Nullable<global::MudBlazor.Variant>(global::MudBlazor.Variant.Outlined)));
                    __builder3.AddComponentParameter(18, "Color", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(new global::System.Nullable<global::MudBlazor.Color>(global::MudBlazor.Color.Success)));
                    __builder3.AddComponentParameter(19, "Style", "margin-right: 2px;");
                    __builder3.AddAttribute(20, "ChildContent", (RenderFragment)((__builder4) => {
                        // The "n0" format groups thousands and drops decimals under the current
                        // culture; for example, 12345 renders as 12,345 in an English culture.
                        // MakeQueue must be set before rendering, because a null queue throws
                        // here.
                        __builder4.AddContent(21, this.MakeQueue.ReleasedCount.ToString("n0"));
                    }));
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(22, "\n            ");
                __builder2.OpenComponent<MudBlazor.MudText>(23);
                __builder2.AddComponentParameter(24, "Typo", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Typo.button));
                __builder2.AddAttribute(25, "ChildContent", (RenderFragment)((__builder3) => {
                    __builder3.OpenElement(26, "b");
                    // ToUpper uses the current culture, so the caption's casing follows the user's
                    // culture settings.
                    __builder3.AddContent(27, Resources.Released.ToUpper());
                    __builder3.CloseElement();
                }));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
        }
        /// <summary>
        /// Supplied by the parent; because the count is read from this object at render time,
        /// passing the same queue again still yields the latest value.
        /// </summary>
        [Parameter]
        public IMakeQueue MakeQueue { get; set; }
    }
}
