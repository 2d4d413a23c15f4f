/*
 * Renders the action buttons for an advance order, and only while its status is Received. Release
 * passes the order id to the release handler. Cancel first asks for confirmation and then asks the
 * ordering service to cancel the order. After either action completes without an exception,
 * CancelAll is called on the cascaded dialog instance, so the enclosing dialog does not stay open
 * on the order it just acted on.
 */
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.AdvanceOrders;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Handlers;
using Dorroza.State;
using MudBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading.Tasks;
using AdvanceOrderStatus = Dorroza.State.AdvanceOrders.AdvanceOrderStatus;

namespace Dorroza.Shell.Dialogs.AdvanceOrderDetails;

public class AdvanceOrderActionsContainer : ComponentBase
{
    /// <summary>
    /// Raw SVG path markup, passed as the release button's StartIcon.
    /// </summary>
    private const string ReleaseIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M10 16.5l6-4.5-6-4.5v9zM12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm0 18c-4.41 0-8-3.59-8-8s3.59-8 8-8 8 3.59 8 8-3.59 8-8 8z\"/>";

    private const string CancelIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M16 9v10H8V9h8m-1.5-6h-5l-1 1H5v2h14V4h-3.5l-1-1zM18 7H6v12c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7z\"/>";

    /// <summary>
    /// Cascaded by the enclosing MudBlazor dialog. This component receives it because it is
    /// rendered inside AdvanceOrderDetailsDialog's DialogActions.
    /// </summary>
    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = null!;

    [Parameter]
    public AdvanceOrder Order { get; set; } = null!;

    [Inject]
    private IState State { get; set; } = null!;

    [Inject]
    private IReleaseAdvanceOrderHandler ReleaseAdvanceOrderHandler { get; set; } = null!;

    [Inject]
    private Dorroza.Components.Device.IMessageDialogService MessageDialogService { get; set; } = null!;

    [Inject]
    private IOrderingService OrderingService { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KonStack>(0);
        builder.AddComponentParameter(1, "Row", true);
        builder.AddComponentParameter(2, "Spacing", 2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
        {
            // For any other status the stack renders with no children, so neither button appears.
            // A status change shows here only after this component renders again.
            if (Order.Status != AdvanceOrderStatus.Received)
                return;

            content.OpenComponent<StateActionButton>(4);
            content.AddComponentParameter(5, "Variant", Variant.Outlined);
            content.AddComponentParameter(6, "Color", Color.Warning);
            content.AddComponentParameter(7, "Size", Size.Large);
            content.AddComponentParameter(8, "StartIcon", ReleaseIcon);
            content.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Release));
            content.AddComponentParameter(10, "Class", "py-3 px-8 mr-2");
            // Passed as a delegate, so each call reads the current State rather than a value
            // captured at render time. It is true once State.GetOrder returns an order for this
            // id.
            content.AddComponentParameter(11, "WaitForCondition", new Func<bool>(() => State.GetOrder(Order.Id) != null));
            content.AddAttribute(12, "ChildContent", (RenderFragment)(label => label.AddContent(13, Resources.Release)));
            content.CloseComponent();

            content.OpenComponent<DialogActionButton>(14);
            content.AddComponentParameter(15, "StartIcon", CancelIcon);
            content.AddComponentParameter(16, "OnClick", EventCallback.Factory.Create(this, Cancel));
            content.AddAttribute(17, "ChildContent", (RenderFragment)(label => label.AddContent(18, Resources.CancelOrder)));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private async Task Release()
    {
        await ReleaseAdvanceOrderHandler.ExecuteAsync(Order.Id);
        // Reached only if the handler completes without throwing; on an exception the dialog stays
        // open.
        MudDialog.CancelAll();
    }

    private async Task Cancel()
    {
        var confirmed = await MessageDialogService.PromptConfirmAsync(Resources.ConfirmCancelOrder);
        // A declined prompt returns early, leaving both the order and the dialog untouched.
        if (!confirmed)
            return;

        await OrderingService.CancelAdvanceOrderAsync(Order.Id);

        // Same closing step as Release, and it is likewise skipped if the cancel call throws.
        MudDialog.CancelAll();
    }
}
