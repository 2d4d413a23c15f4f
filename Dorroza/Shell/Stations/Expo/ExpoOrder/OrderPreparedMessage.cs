/*
 * Renders a fixed, centered alert that tells the user the order is prepared, with an icon, its own
 * styling and a localized message from Resources; it takes no parameters and has no state.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Stations.Expo.ExpoOrder;

public class OrderPreparedMessage : ComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MudAlert>(0);
        __builder.AddComponentParameter(1, "Severity", Severity.Normal);
        __builder.AddComponentParameter(2, "Variant", Variant.Text);
        __builder.AddComponentParameter(3, "Icon", "<g><path d=\"M20,4v12H8V4H20 M20,2H8C6.9,2,6,2.9,6,4v12c0,1.1,0.9,2,2,2h12c1.1,0,2-0.9,2-2V4C22,2.9,21.1,2,20,2L20,2z M12.47,14 L9,10.5l1.4-1.41l2.07,2.08L17.6,6L19,7.41L12.47,14z M4,6H2v14c0,1.1,0.9,2,2,2h14v-2H4V6z\"/><path d=\"M0,0h24v24H0V0z\" fill=\"none\"/></g>");
        __builder.AddComponentParameter(4, "Class", "pa-2");
        __builder.AddComponentParameter(5, "ContentAlignment", HorizontalAlignment.Center);
        // The minimum width keeps the alert from shrinking below 390px in narrow containers.
        __builder.AddComponentParameter(6, "Style", "margin-top: 4px !important; min-width: 390px;");
        __builder.AddAttribute(7, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddContent(8, Resources.OrderIsPrepared);
        }));
        __builder.CloseComponent();
    }
}
