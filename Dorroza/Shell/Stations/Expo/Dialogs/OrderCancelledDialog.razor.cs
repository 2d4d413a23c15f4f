/*
 * Renders a modal that tells expo staff an order was cancelled: a red alert header, the order card
 * shown read-only in a scrolling area, and a single OK button. Pressing OK asks the state service
 * to finish the expo order if it is not finished yet, then closes the dialog. The button is also
 * handed a condition that reads the order's IsFinished flag, so the dialog depends on the
 * ExpoOrder parameter and the injected state service being set before it renders.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Stations.Expo.ExpoOrder;
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Dorroza.Shell.Stations.Expo.Dialogs;

public class OrderCancelledDialog : ComponentBase
{
    /// <summary>
    /// SVG path markup passed as the icon string to MudIcon and to the button's start icon; it is
    /// used as given.
    /// </summary>
    private const string WarningIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M1 21h22L12 2 1 21zm12-3h-2v-2h2v2zm0-4h-2v-4h2v4z\"/>";
    private const string DeleteIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>";

    /// <summary>
    /// Supplied by the enclosing MudBlazor dialog and used only to close it once OK has been
    /// handled.
    /// </summary>
    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;
    /// <summary>
    /// Read without null checks both while rendering and in Ok, so the caller must always pass an
    /// order.
    /// </summary>
    [Parameter] public IExpoOrder ExpoOrder { get; set; } = null!;
    [Inject] private IStateService StateService { get; set; } = null!;

    /// <summary>
    /// The render tree is built by hand, and each call site keeps a fixed, unique sequence number
    /// so that Blazor's diff can match frames between renders; reusing or reordering the numbers
    /// can make it rebuild or mismatch elements.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddComponentParameter(1, "Style", "background-color: var(--mud-palette-background-gray); width: 900px;");
        builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<KonStack>(3);
            content.AddAttribute(4, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudAlert>(5);
                stack.AddComponentParameter(6, "Severity", Severity.Error);
                stack.AddComponentParameter(7, "ShowCloseIcon", false);
                stack.AddComponentParameter(8, "NoIcon", true);
                stack.AddComponentParameter(9, "Variant", Variant.Filled);
                stack.AddComponentParameter(10, "Class", "mb-4");
                stack.AddAttribute(11, "ChildContent", (RenderFragment)(alert =>
                {
                    alert.OpenComponent<KonStack>(12);
                    alert.AddComponentParameter(13, "Row", true);
                    alert.AddComponentParameter(14, "AlignItems", (AlignItems?)AlignItems.Center);
                    alert.AddAttribute(15, "ChildContent", (RenderFragment)(row =>
                    {
                        row.OpenComponent<MudIcon>(16);
                        row.AddComponentParameter(17, "Icon", WarningIcon);
                        row.AddComponentParameter(18, "Class", "mr-2");
                        row.CloseComponent();
                        row.AddMarkupContent(19, "\n                    ");
                        row.OpenComponent<MudText>(20);
                        row.AddComponentParameter(21, "Typo", Typo.h6);
                        row.AddAttribute(22, "ChildContent", (RenderFragment)(text =>
                        {
                            text.AddContent(23, Resources.OrderCancelled);
                        }));
                        row.CloseComponent();
                    }));
                    alert.CloseComponent();
                }));
                stack.CloseComponent();
                // Whitespace-only markup between the alert and the scroll area, kept as its own
                // frame with its own sequence number.
                stack.AddMarkupContent(24, "\n            \n            ");
                stack.OpenElement(25, "div");
                // Caps the card at 600px so that a long order scrolls inside the dialog instead of
                // stretching it.
                stack.AddAttribute(26, "style", "max-height: 600px; overflow: auto;");
                stack.OpenComponent<ExpoOrderCard>(27);
                stack.AddComponentParameter(28, "ExpoOrder", ExpoOrder);
                // With order details and the card's own actions turned off, OK is the only action
                // on the dialog.
                stack.AddComponentParameter(29, "AllowOrderDetails", false);
                stack.AddComponentParameter(30, "ActionsVisible", false);
                stack.CloseComponent();
                stack.CloseElement();
            }));
            content.CloseComponent();
        }));
        builder.AddAttribute(31, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<StateActionButton>(32);
            actions.AddComponentParameter(33, "Variant", Variant.Filled);
            actions.AddComponentParameter(34, "Color", Color.Dark);
            actions.AddComponentParameter(35, "Class", "px-12 py-3");
            actions.AddComponentParameter(36, "StartIcon", DeleteIcon);
            actions.AddComponentParameter(37, "Size", Size.Large);
            // The callback is created with this component as its receiver, so the dialog
            // re-renders after Ok runs.
            actions.AddComponentParameter(38, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Ok));
            // The lambda reads IsFinished each time it is invoked, so it sees the order's current
            // state rather than its state at render time.
            actions.AddComponentParameter(39, "WaitForCondition", new Func<bool>(() => ExpoOrder.IsFinished));
            actions.AddAttribute(40, "ChildContent", (RenderFragment)(button =>
            {
                button.AddContent(41, Resources.Ok);
            }));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// The finish request goes out only for an order that is not yet finished, so pressing OK on an
    /// order that is already finished just closes the dialog. The call is not awaited, so the
    /// dialog closes without waiting for the request to complete.
    /// </summary>
    private void Ok()
    {
        if(!ExpoOrder.IsFinished)
        {
            // The full namespace is written out because the simple name ExpoOrder here binds to
            // the parameter property; the message carries only the expo order id, the parent order
            // id and the station.
            var stateChange = new Dorroza.State.Services.ExpoOrder
                              {
                                  Id = ExpoOrder.Id,
                                  Order = ExpoOrder.Order.Id,
                                  Station = ExpoOrder.Station
                              }; 
            StateService.FinishExpoOrderAsync(stateChange);
        }  
        
        MudDialog.Close();
    }
}
