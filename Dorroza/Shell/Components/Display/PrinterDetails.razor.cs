/*
 * Renders one printer summary row. The row can start with a status dot whose tooltip names the
 * status. After it comes a column with the bold printer name, an arrow and target name when the
 * printer is rerouted, and the IP address when requested. The component keeps no state of its own;
 * every render reads the three parameters directly. ShowStatus defaults to true and ShowIpAddress
 * to false, so callers opt out of the status dot and opt into the address.
 */
using Dorroza.Components.Device;
using Dorroza.Printing.Status;
using Dorroza.Shell.Extensions;
using Dorroza.Shell.Providers;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Components.Display;

public class KonPrinterDetails : ComponentBase
{
    /// <summary>
    /// Must be non-null, because every branch of the render tree dereferences it without a check.
    /// </summary>
    [Parameter] public PrinterDetails Value { get; set; }
    [Parameter] public bool ShowIpAddress { get; set; }
    [Parameter] public bool ShowStatus { get; set; } = true;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<KonStack>(0);
        __builder.AddComponentParameter(1, "Row", true);
        __builder.AddComponentParameter(2, "AlignItems", (object)(Nullable<AlignItems>)((MudBlazor.AlignItems.Center)));
        __builder.AddAttribute(3, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            // With ShowStatus false, the whole tooltip and dot are skipped, and the name column
            // becomes the first child of the row.
            if (ShowStatus) {
                __builder2.OpenComponent<MudTooltip>(4);
                __builder2.AddComponentParameter(5, "Arrow", true);
                __builder2.AddComponentParameter(6, "Placement", (object)((MudBlazor.Placement.Top)));
                __builder2.AddAttribute(7, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    // The three branches share the same icon and size and differ only in color.
                    // Normal uses Success, NotDetermined uses Warning, and any other status value
                    // falls to Error.
                    if (Value.Status == PrinterStatus.Normal) {
                        __builder3.OpenComponent<MudIcon>(8);
                        __builder3.AddComponentParameter(9, "Size", (object)((MudBlazor.Size.Small)));
                        __builder3.AddComponentParameter(10, "Icon", (object)("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.47 2 2 6.47 2 12s4.47 10 10 10 10-4.47 10-10S17.53 2 12 2z\"/>"));
                        __builder3.AddComponentParameter(11, "Color", (object)((MudBlazor.Color.Success)));
                        __builder3.CloseComponent();
                    }
                    else if (Value.Status == PrinterStatus.NotDetermined) {
                        __builder3.OpenComponent<MudIcon>(12);
                        __builder3.AddComponentParameter(13, "Size", (object)((MudBlazor.Size.Small)));
                        __builder3.AddComponentParameter(14, "Icon", (object)("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.47 2 2 6.47 2 12s4.47 10 10 10 10-4.47 10-10S17.53 2 12 2z\"/>"));
                        __builder3.AddComponentParameter(15, "Color", (object)((MudBlazor.Color.Warning)));
                        __builder3.CloseComponent();
                    }
                    else {
                        __builder3.OpenComponent<MudIcon>(16);
                        __builder3.AddComponentParameter(17, "Size", (object)((MudBlazor.Size.Small)));
                        __builder3.AddComponentParameter(18, "Icon", (object)("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.47 2 2 6.47 2 12s4.47 10 10 10 10-4.47 10-10S17.53 2 12 2z\"/>"));
                        __builder3.AddComponentParameter(19, "Color", (object)((MudBlazor.Color.Error)));
                        __builder3.CloseComponent();
                    }
                }
                ));
                // TooltipContent is used instead of a plain Text string so the status name sits in
                // a margined body2 text block. The name comes from the ToName extension on the
                // status value.
                __builder2.AddAttribute(20, "TooltipContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenElement(21, "div");
                    __builder3.AddAttribute(22, "class", "ma-2");
                    __builder3.OpenComponent<MudText>(23);
                    __builder3.AddComponentParameter(24, "Typo", (object)((MudBlazor.Typo.body2)));
                    __builder3.AddAttribute(25, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.AddContent(26, Value.Status.ToName());
                    }
                    ));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                }
                ));
                __builder2.CloseComponent();
            }
            // The ml-2 margin separates the column from the status dot and applies even when no
            // dot is shown.
            __builder2.OpenComponent<KonStack>(27);
            __builder2.AddComponentParameter(28, "Class", "ml-2");
            __builder2.AddAttribute(29, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenElement(30, "div");
                __builder3.OpenElement(31, "b");
                // The name is always rendered, even when it is null or empty, so the bold line is
                // present in every row.
                __builder3.AddContent(32, Value.Name);
                __builder3.CloseElement();
                __builder3.CloseElement();
                // A null or empty ReroutedToName hides the whole reroute line, so an empty string
                // counts as not rerouted.
                if (!String.IsNullOrEmpty(Value.ReroutedToName)) {
                    __builder3.OpenComponent<KonStack>(33);
                    __builder3.AddComponentParameter(34, "Row", true);
                    __builder3.AddComponentParameter(35, "AlignItems", (object)(Nullable<AlignItems>)((MudBlazor.AlignItems.Center)));
                    __builder3.AddAttribute(36, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<MudIcon>(37);
                        // The arrow icon gets a small right margin so it does not touch the
                        // rerouted name beside it.
                        __builder4.AddComponentParameter(38, "Icon", (object)("<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M12 4l-1.41 1.41L16.17 11H4v2h12.17l-5.58 5.59L12 20l8-8-8-8z\"/>"));
                        __builder4.AddComponentParameter(39, "Class", "mr-1");
                        __builder4.AddComponentParameter(40, "Size", (object)((MudBlazor.Size.Small)));
                        __builder4.CloseComponent();
                        // Adds a whitespace text node between the arrow icon and the rerouted
                        // name.
                        __builder4.AddMarkupContent(41, "\n                ");
                        __builder4.OpenElement(42, "div");
                        // The reroute target and the IP address both use 80% font size, which
                        // keeps them visually secondary to the bold name.
                        __builder4.AddAttribute(43, "style", "font-size: 80%;");
                        __builder4.AddContent(44, Value.ReroutedToName);
                        __builder4.CloseElement();
                    }
                    ));
                    __builder3.CloseComponent();
                }
                // Both the flag and a non-null address are required; either one missing omits the
                // address line entirely.
                if (ShowIpAddress && Value.IPAddress != null) {
                    __builder3.OpenElement(45, "div");
                    __builder3.AddAttribute(46, "style", "font-size: 80%;");
                    __builder3.AddContent(47, Value.IPAddress);
                    __builder3.CloseElement();
                }
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }
}
