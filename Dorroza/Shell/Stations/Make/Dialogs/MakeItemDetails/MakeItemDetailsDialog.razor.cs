/*
 * Builds a MudBlazor dialog for one make item. The content holds a view-order button and a
 * MakeItemDetailsCard. The actions row has an optional cancel button, an optional print button
 * inside a PrintBadge, and a close button. Cancel asks for confirmation, sends a CancelMakeItem
 * built from the item id and this station's number, and then closes. OpenOrder and Print each
 * await their service call before closing. Like the card, the dialog re-renders on the item's
 * Changed event, so the button conditions are re-evaluated.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Components;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Components.Items;
using Dorroza.Shell.Providers;
using Dorroza.Shell.Services;
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Dorroza.Shell.Stations.Make.Dialogs.MakeItemDetails;

public class MakeItemDetailsDialog : Dorroza.Shell.Components.BaseComponent
{
    /// <summary>
    /// Cascaded by the MudBlazor dialog host. Close calls Cancel on it, so the component only works
    /// when it is shown through the dialog service.
    /// </summary>
    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; }

    [Parameter]
    public IMakeItem MakeItem { get; set; }
    [Inject]
    private IOrderDetailsDialogProvider OrderDetailsDialogProvider { get; set; }
    [Inject]
    private IDialogService DialogService { get; set; }
    [Inject]
    private IPrintingService PrintingService { get; set; }
    [Inject]
    private IStateService StateService { get; set; }
    [Inject]
    private IMessageDialogService MessageDialogService { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddComponentParameter(1, "Style", "background-color: var(--mud-palette-background-gray); width: 900px;");
        builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<KonButton>(3);
            content.AddComponentParameter(4, "Variant", Variant.Filled);
            content.AddComponentParameter(5, "Size", Size.Medium);
            // The callback is created with this as receiver, so this component re-renders after
            // OpenOrder completes.
            content.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenOrder));
            content.AddComponentParameter(7, "Class", "py-1 px-4");
            content.AddAttribute(8, "ChildContent", (RenderFragment)(button =>
            {
                button.OpenComponent<MudText>(9);
                button.AddComponentParameter(10, "Typo", Typo.body2);
                button.AddAttribute(11, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(12, Resources.ViewOrder);
                }));
                button.CloseComponent();
            }));
            content.CloseComponent();
            content.AddMarkupContent(13, "\n\n        ");
            content.OpenComponent<MakeItemDetailsCard>(14);
            content.AddComponentParameter(15, "MakeItem", MakeItem);
            content.CloseComponent();
        }));
        builder.AddAttribute(16, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<KonStack>(17);
            actions.AddComponentParameter(18, "Row", true);
            actions.AddComponentParameter(19, "Style", "width: 100%;");
            actions.AddComponentParameter(20, "Justify", (Justify?)Justify.SpaceBetween);
            actions.AddAttribute(21, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenElement(22, "div");
                // The condition is re-evaluated on each render. For example, once a change event
                // marks the item canceled or finished, the next render drops the button. The
                // sequence numbers stay fixed whether or not the branch runs, which keeps Blazor's
                // diffing stable.
                if (CurrentStation.Settings.CancelVisible && !MakeItem.IsCanceled && !MakeItem.IsFinished)
                {
                    stack.OpenComponent<StateActionButton>(23);
                    stack.AddComponentParameter(24, "Variant", Variant.Filled);
                    stack.AddComponentParameter(25, "Size", Size.Large);
                    stack.AddComponentParameter(26, "StartIcon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M16 9v10H8V9h8m-1.5-6h-5l-1 1H5v2h14V4h-3.5l-1-1zM18 7H6v12c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7z\"/>");
                    stack.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                    stack.AddComponentParameter(28, "Class", "py-3 px-8 mr-2");
                    stack.AddAttribute(29, "ChildContent", (RenderFragment)(label =>
                    {
                        label.AddContent(30, Resources.CancelItem);
                    }));
                    stack.CloseComponent();
                }
                // IsPrintable is called twice and drives two things at once. For a non-printable
                // item the badge gets Visible false and the button gets Disabled true. For a
                // printable item both are reversed.
                if (PrintingService.StationPrintVisible)
                {
                    stack.OpenComponent<PrintBadge>(31);
                    stack.AddComponentParameter(32, "Visible", PrintingService.IsPrintable(MakeItem));
                    stack.AddAttribute(33, "ChildContent", (RenderFragment)(badge =>
                    {
                        badge.OpenComponent<DelayButton>(34);
                        badge.AddComponentParameter(35, "Variant", Variant.Filled);
                        badge.AddComponentParameter(36, "Size", Size.Large);
                        badge.AddComponentParameter(37, "StartIcon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M19 8h-1V3H6v5H5c-1.66 0-3 1.34-3 3v6h4v4h12v-4h4v-6c0-1.66-1.34-3-3-3zM8 5h8v3H8V5zm8 12v2H8v-4h8v2zm2-2v-2H6v2H4v-4c0-.55.45-1 1-1h14c.55 0 1 .45 1 1v4h-2z\"/><circle cx=\"18\" cy=\"11.5\" r=\"1\"/>");
                        badge.AddComponentParameter(38, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Print));
                        badge.AddComponentParameter(39, "Class", "py-3 px-8 mr-2");
                        badge.AddComponentParameter(40, "Disabled", !PrintingService.IsPrintable(MakeItem));
                        badge.AddAttribute(41, "ChildContent", (RenderFragment)(label =>
                        {
                            label.AddContent(42, Resources.Print);
                        }));
                        badge.CloseComponent();
                    }));
                    stack.CloseComponent();
                }
                // Closes the div that groups cancel and print. With Justify.SpaceBetween, that
                // group sits on one side and the close button on the other.
                stack.CloseElement();
                stack.AddMarkupContent(43, "\n            ");
                stack.OpenComponent<DialogActionButton>(44);
                stack.AddComponentParameter(45, "StartIcon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>");
                stack.AddComponentParameter(46, "Color", Color.Dark);
                // Close returns void, so the non-generic Create overload for a plain Action is
                // used.
                stack.AddComponentParameter(47, "OnClick", EventCallback.Factory.Create(this, Close));
                stack.AddAttribute(48, "ChildContent", (RenderFragment)(label =>
                {
                    label.AddContent(49, Resources.Close);
                }));
                stack.CloseComponent();
            }));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Needed so IsCanceled, IsFinished and IsPrintable are re-read when the item changes while
        // the dialog is open. The handler is removed in Dispose.
        MakeItem.Changed += this.ItemChanged;
    }

    public override void Dispose()
    {
        MakeItem.Changed -= this.ItemChanged;
        base.Dispose();
    }

    private void ItemChanged(IMakeItem makeItem, MakeItemChangeType changeType)
    {
        ReRenderDebounced();
    }

    /// <summary>
    /// Every exit path goes through MudDialog.Cancel, including after a successful cancel, print or
    /// order open. Callers awaiting the dialog result therefore always see it as canceled.
    /// </summary>
    private void Close()
    {
        MudDialog.Cancel();
    }

    /// <summary>
    /// If the user declines, nothing is sent and the dialog stays open. Close runs only after
    /// CancelMakeItemAsync completes. If that call throws, the dialog is not closed and the
    /// exception propagates to the event callback.
    /// </summary>
    private async Task Cancel()
    {
        bool confirm = await MessageDialogService.PromptConfirmAsync(Resources.ConfirmCancelItem);
        if (!confirm)
        {
            return;
        }

        CancelMakeItem request = new CancelMakeItem
        {
            Item = MakeItem.Id,
            Station = CurrentStation.Settings.Number
        };

        await StateService.CancelMakeItemAsync(request);

        Close();
    }

    /// <summary>
    /// This dialog closes only after the task from OrderDetailsDialogProvider.OpenAsync completes.
    /// </summary>
    private async Task OpenOrder()
    {
        await OrderDetailsDialogProvider.OpenAsync(MakeItem.Order);
        Close();
    }

    /// <summary>
    /// The dialog is closed after printing completes. If PrintAsync throws, it stays open.
    /// </summary>
    private async Task Print()
    {
        await PrintingService.PrintAsync(this.MakeItem);
        Close();
    }
}
