/*
 * Shows one expo item of an order inside a MudBlazor dialog, with previous and next buttons that
 * step through the order's items, an optional cancel action and a close button. The item on screen
 * lives in _expoItem. OnInitialized seeds it from the ExpoItem parameter, and the navigation
 * handlers replace it through SetExpoItem, which moves the Changed subscription to the new item.
 * Only make-status changes cause a re-render. Cancel asks for confirmation, sends a cancel request
 * through the state service and then closes the dialog. Dispose detaches the subscription from
 * whichever item is current at that point.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Components;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Components.Display;
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Dorroza.Shell.Stations.Expo.ExpoItemDetails;

public class ExpoItemDetailsDialog : BaseComponent
{
    /// <summary>
    /// Icon constants are raw SVG path markup passed as the Icon or StartIcon parameter of MudIcon
    /// and the action buttons.
    /// </summary>
    private const string PreviousIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M15.41 16.59L10.83 12l4.58-4.59L14 6l-6 6 6 6 1.41-1.41z\"/>";
    private const string NextIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M8.59 16.59L13.17 12 8.59 7.41 10 6l6 6-6 6-1.41-1.41z\"/>";
    private const string CancelIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M16 9v10H8V9h8m-1.5-6h-5l-1 1H5v2h14V4h-3.5l-1-1zM18 7H6v12c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7z\"/>";
    private const string CloseIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";

    [Inject] private IStateService StateService { get; set; } = null!;
    [Inject] private IMessageDialogService MessageDialogService { get; set; } = null!;

    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = null!;

    [Parameter]
    public IExpoItem ExpoItem { get; set; } = null!;

    [Parameter]
    public IExpoOrder ExpoOrder { get; set; } = null!;

    /// <summary>
    /// The item actually displayed. ExpoItem is read only once, in OnInitialized. After that,
    /// navigation changes only this field, so the card, the cancel check and the cancel request all
    /// read it rather than the parameter.
    /// </summary>
    private IExpoItem _expoItem = null!;

    /// <summary>
    /// The render tree is built by hand. Each sequence number must stay fixed and unique per call
    /// site so the diffing can match frames between renders, and any new frame needs its own unused
    /// number.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddComponentParameter(1, "Style", "background-color: var(--mud-palette-background-gray); width: 900px; min-height: 450px;");
        builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<KonStack>(3);
            content.AddComponentParameter(4, "Row", true);
            content.AddComponentParameter(5, "Justify", (Justify?)Justify.SpaceBetween);
            content.AddComponentParameter(6, "AlignItems", (AlignItems?)AlignItems.Center);
            content.AddAttribute(7, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenElement(8, "h2");
                header.OpenComponent<OrderName>(9);
                header.AddComponentParameter(10, "Order", ExpoOrder.Order.Id);
                header.CloseComponent();
                header.CloseElement();
                // The navigation buttons appear only when the order has more than one item. With a
                // single item, both buttons would land back on the same item. Count() enumerates
                // Items on every render.
                if (ExpoOrder.Items.Count() > 1)
                {
                    header.OpenComponent<KonStack>(11);
                    header.AddComponentParameter(12, "Row", true);
                    header.AddComponentParameter(13, "Justify", (Justify?)Justify.SpaceBetween);
                    header.AddComponentParameter(14, "AlignItems", (AlignItems?)AlignItems.Center);
                    header.AddAttribute(15, "ChildContent", (RenderFragment)(navigation =>
                    {
                        navigation.OpenComponent<KonButton>(16);
                        navigation.AddComponentParameter(17, "Variant", Variant.Filled);
                        navigation.AddComponentParameter(18, "Size", Size.Medium);
                        navigation.AddComponentParameter(19, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, PreviousItem));
                        navigation.AddAttribute(20, "ChildContent", (RenderFragment)(icon =>
                        {
                            icon.OpenComponent<MudIcon>(21);
                            icon.AddComponentParameter(22, "Icon", PreviousIcon);
                            icon.CloseComponent();
                        }));
                        navigation.CloseComponent();
                        navigation.AddMarkupContent(23, "\n                    ");
                        navigation.OpenComponent<KonButton>(24);
                        navigation.AddComponentParameter(25, "Variant", Variant.Filled);
                        navigation.AddComponentParameter(26, "Size", Size.Medium);
                        navigation.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, NextItem));
                        navigation.AddComponentParameter(28, "Class", "ml-2");
                        navigation.AddAttribute(29, "ChildContent", (RenderFragment)(icon =>
                        {
                            icon.OpenComponent<MudIcon>(30);
                            icon.AddComponentParameter(31, "Icon", NextIcon);
                            icon.CloseComponent();
                        }));
                        navigation.CloseComponent();
                    }));
                    header.CloseComponent();
                }
            }));
            content.CloseComponent();
            content.AddMarkupContent(32, "\n        ");
            content.OpenComponent<KonStack>(33);
            content.AddComponentParameter(34, "Style", "width: 100%;");
            content.AddAttribute(35, "ChildContent", (RenderFragment)(body =>
            {
                body.OpenComponent<ExpoItemDetailsCard>(36);
                // The card receives _expoItem, so after a previous or next step it shows the newly
                // selected item once the dialog renders again.
                body.AddComponentParameter(37, "ExpoItem", _expoItem);
                body.AddComponentParameter(38, "ExpoOrder", ExpoOrder);
                body.CloseComponent();
            }));
            content.CloseComponent();
        }));
        builder.AddAttribute(39, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<KonStack>(40);
            actions.AddComponentParameter(41, "Row", true);
            actions.AddComponentParameter(42, "Style", "width: 100%;");
            actions.AddComponentParameter(43, "Justify", (Justify?)Justify.SpaceBetween);
            actions.AddAttribute(44, "ChildContent", (RenderFragment)(buttons =>
            {
                buttons.OpenElement(45, "div");
                // The cancel button shows only when the station setting allows it and the item is
                // neither canceled nor finished. The surrounding div is emitted either way, so
                // with SpaceBetween the close button stays on the far side even when the div is
                // empty.
                if (CurrentStation.Settings.CancelVisible && !_expoItem.IsCanceled && !_expoItem.IsFinished)
                {
                    buttons.OpenComponent<StateActionButton>(46);
                    buttons.AddComponentParameter(47, "Variant", Variant.Filled);
                    buttons.AddComponentParameter(48, "Size", Size.Large);
                    buttons.AddComponentParameter(49, "StartIcon", CancelIcon);
                    buttons.AddComponentParameter(50, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                    buttons.AddComponentParameter(51, "Class", "py-3 px-8 mr-2");
                    buttons.AddAttribute(52, "ChildContent", (RenderFragment)(text =>
                    {
                        text.AddContent(53, Resources.CancelItem);
                    }));
                    buttons.CloseComponent();
                }
                buttons.CloseElement();
                buttons.AddMarkupContent(54, "\n\n            ");
                buttons.OpenComponent<DialogActionButton>(55);
                buttons.AddComponentParameter(56, "StartIcon", CloseIcon);
                buttons.AddComponentParameter(57, "Color", Color.Dark);
                // Close takes no arguments, so the non-generic factory overload is used here
                // instead of the MouseEventArgs one.
                buttons.AddComponentParameter(58, "OnClick", EventCallback.Factory.Create(this, Close));
                buttons.AddAttribute(59, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(60, Resources.Close);
                }));
                buttons.CloseComponent();
            }));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        SetExpoItem(ExpoItem);
    }

    private void SetExpoItem(IExpoItem expoItem)
    {
        // The field is null on the first call from OnInitialized, so there is nothing to
        // unsubscribe from. On later calls, detaching first keeps the old item from raising
        // ItemChanged into this dialog.
        if (_expoItem != null)
        {
            _expoItem.Changed -= ItemChanged;
        }
        _expoItem = expoItem;
        _expoItem.Changed += ItemChanged;
    }

    public override void Dispose()
    {
        _expoItem.Changed -= ItemChanged;
        base.Dispose();
    }

    private void ItemChanged(IExpoItem expoItem, ExpoItemChangeType changeType)
    {
        // Every other change type is ignored here, so those changes do not redraw the dialog.
        if (changeType == ExpoItemChangeType.MakeStatusChanged)
        {
            ReRender();
        }
    }

    private void Close()
    {
        // The dialog is closed as canceled, with no result, on both the close button and a
        // completed item cancel. The caller cannot tell the two apart from the dialog result.
        MudDialog.Cancel();
    }

    private async Task PreviousItem()
    {
        var items = ExpoOrder.Items.ToList();
        if (items.Count == 0) return;
        // A current item that is not found gives -1. Example with items A, B, C: current B gives
        // idx 1 and moves to A. Current A gives idx 0 and wraps to C. A missing current item also
        // goes to C, the last one.
        var idx = items.FindIndex(i => i.Id == _expoItem.Id);
        var newIdx = idx <= 0 ? items.Count - 1 : idx - 1;
        SetExpoItem(items[newIdx]);
        // Completes synchronously. The await only satisfies the async Task signature that the
        // event callback expects.
        await Task.CompletedTask;
    }

    private async Task NextItem()
    {
        var items = ExpoOrder.Items.ToList();
        if (items.Count == 0) return;
        var idx = items.FindIndex(i => i.Id == _expoItem.Id);
        // With items A, B, C: current A moves to B. Current C gives idx 2, which equals Count - 1,
        // so it wraps to A. A missing current item gives -1 and also goes to A.
        var newIdx = (idx < 0 || idx >= items.Count - 1) ? 0 : idx + 1;
        SetExpoItem(items[newIdx]);
        await Task.CompletedTask;
    }

    private async Task Cancel()
    {
        // If the user declines, nothing is sent and the dialog stays open on the same item.
        if (!await MessageDialogService.PromptConfirmAsync(Resources.ConfirmCancelItem, null, null))
        {
            return;
        }
        // The request carries the ids of the expo order, the item and the item's order, plus the
        // number of the station this dialog runs on.
        var item = new Dorroza.State.Services.ExpoItem
        {
            ExpoOrder = ExpoOrder.Id,
            Item = _expoItem.Id,
            Order = _expoItem.Order,
            Station = CurrentStation.Settings.Number
        };
        await StateService.CancelExpoItemAsync(item);
        // The dialog closes only after the cancel call returns. If CancelExpoItemAsync throws,
        // this line is not reached and the dialog stays open.
        Close();
    }
}
