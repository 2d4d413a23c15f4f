/*
 * Renders a small status chip for an advance order. OnParametersSet maps Status to three fields: a
 * resource string for the label, a chip color and optional inline SVG icon markup. BuildRenderTree
 * then passes those fields to a KonChip<string>. The fields are recomputed on every parameter set,
 * so the chip follows any new Status the parent passes.
 */
using Dorroza.Components.Device;
using Dorroza.State.AdvanceOrders;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Components.Chips;

public class AdvanceOrderStatusChip : ComponentBase
{
    [Parameter] public AdvanceOrderStatus Status { get; set; }

    private string _text = "";
    private Color _color;
    private string _icon = "";

    protected override void OnParametersSet()
    {
        // Received is labelled with the Scheduled resource. A value outside the three listed cases
        // gets an empty label.
        _text = Status switch
        {
            AdvanceOrderStatus.Received => Resources.Scheduled,
            AdvanceOrderStatus.Queued => Resources.Queued,
            AdvanceOrderStatus.Canceled => Resources.Canceled,
            _ => ""
        };

        // Only Canceled is drawn in Color.Dark; every other status, listed or not, falls back to
        // Color.Default.
        _color = Status switch
        {
            AdvanceOrderStatus.Received => Color.Default,
            AdvanceOrderStatus.Queued => Color.Default,
            AdvanceOrderStatus.Canceled => Color.Dark,
            _ => Color.Default
        };

        // Only Canceled gets icon markup; every other status passes an empty Icon string.
        _icon = Status == AdvanceOrderStatus.Canceled ? "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm5 11H7v-2h10v2z\"/>" : "";
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<KonChip<string>>(0);
        __builder.AddComponentParameter(1, "Color", (object)(Nullable<Color>)(_color));
        __builder.AddComponentParameter(2, "Size", (object)(Nullable<Size>)((MudBlazor.Size.Small)));
        __builder.AddComponentParameter(3, "Class", "px-2");
        __builder.AddComponentParameter(4, "Icon", _icon);
        __builder.AddAttribute(5, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddContent(6, _text);
        }
        ));
        __builder.CloseComponent();
    }
}
