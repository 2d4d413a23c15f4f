/*
 * Renders nothing until a cancellation time is supplied. Once one is set, it emits a MudBlazor
 * tooltip around a small dark pill chip that carries the cancelled label and a raw SVG icon
 * string. The tooltip shows the order-cancelled text followed by the cancellation time, drawn by
 * DateTimeDisplay. The tree is built by hand with RenderTreeBuilder, so every frame carries a
 * fixed sequence number.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Components.Display;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Components.Chips;

/// <summary>A chip indicating that the associated order has been cancelled</summary>
public class CancelledChip : ComponentBase
{
    /// <summary>The date and time that the associated order was cancelled, if applicable</summary>
    [Parameter]
    public DateTimeOffset? CanceledTime { get; set; }

    /// <inheritdoc/>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Nothing is shown unless the order has actually been cancelled.
        if (!CanceledTime.HasValue)
        {
            return;
        }

        // Sequence numbers are literal and unique within this method, including inside the nested
        // fragments, because the renderer matches frames by them when diffing; new calls need new
        // numbers rather than shifted existing ones.
        builder.OpenComponent<MudTooltip>(0);
        builder.AddComponentParameter(1, "Arrow", true);
        builder.AddComponentParameter(2, "Placement", Placement.Bottom);
        builder.AddAttribute(3, "TooltipContent", (RenderFragment)(tooltip =>
        {
            tooltip.AddContent(4, Resources.OrderCancelled + " ");
            tooltip.AddMarkupContent(5, "\n            ");
            tooltip.OpenComponent<DateTimeDisplay>(6);
            // CanceledTime always has a value at this point because of the early return above.
            tooltip.AddComponentParameter(7, "Value", CanceledTime);
            tooltip.CloseComponent();
        }));
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<KonChip<string>>(9);
            content.AddComponentParameter(10, "Size", (Size?)Size.Small);
            content.AddComponentParameter(11, "Class", "pa-4 rounded-pill");
            content.AddComponentParameter(12, "Color", (Color?)Color.Dark);
            content.AddComponentParameter(13, "Icon", "<path d=\"M-618-1464H782v3600H-618zM0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.5 2 2 6.5 2 12s4.5 10 10 10 10-4.5 10-10S17.5 2 12 2zM4 12c0-4.4 3.6-8 8-8 1.8 0 3.5.6 4.9 1.7L5.7 16.9C4.6 15.5 4 13.8 4 12zm8 8c-1.8 0-3.5-.6-4.9-1.7L18.3 7.1C19.4 8.5 20 10.2 20 12c0 4.4-3.6 8-8 8z\"/>");
            content.AddAttribute(14, "ChildContent", (RenderFragment)(label => label.AddContent(15, Resources.Cancelled)));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
