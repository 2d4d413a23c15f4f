/*
 * Renders a fixed small filled chip in the error color, with the overdue label and a raw SVG icon
 * string. It takes no parameters and keeps no state, so every render gives the same output and the
 * parent decides whether it appears at all.
 */
using Dorroza.Components.Device;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Components.Chips;

/// <summary>A chip indicating that the associated order has been overdue for release</summary>
public class OverdueChip : ComponentBase
{
    /// <inheritdoc/>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KonChip<string>>(0);
        builder.AddComponentParameter(1, "Size", (Size?)Size.Small);
        // ml-2 adds left spacing from neighbouring content, where CancelledChip uses pa-4 padding
        // instead.
        builder.AddComponentParameter(2, "Class", "ml-2 rounded-pill");
        builder.AddComponentParameter(3, "Color", (Color?)Color.Error);
        builder.AddComponentParameter(4, "Variant", (Variant?)Variant.Filled);
        builder.AddComponentParameter(5, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M11.99 2C6.47 2 2 6.48 2 12s4.47 10 9.99 10C17.52 22 22 17.52 22 12S17.52 2 11.99 2zM12 20c-4.42 0-8-3.58-8-8s3.58-8 8-8 8 3.58 8 8-3.58 8-8 8zm.5-13H11v6l5.25 3.15.75-1.23-4.5-2.67z\"/>");
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(label => label.AddContent(7, Resources.Overdue)));
        builder.CloseComponent();
    }
}
