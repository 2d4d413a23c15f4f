/*
 * Shows a dialog telling the user that a make item was canceled, with a red alert header, a
 * MakeItemCard with its actions hidden, and a single OK button. Pressing OK sends a FinishMakeItem
 * command through the state service unless the item is already finished, then closes the dialog.
 * The component also listens to the item's Changed event and closes itself when a status change
 * leaves the item finished. That way, finishing the item from anywhere else also dismisses the
 * dialog. The handler is attached in OnInitialized and detached in Dispose.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Stations.Make.MakeItem;
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Dorroza.Shell.Stations.Make.Dialogs;

/// <summary>
/// Derives from ComponentBase directly and implements IDisposable, so the renderer calls Dispose
/// when the dialog is removed; that is where the Changed handler is detached.
/// </summary>
public class ItemCancelledDialog : ComponentBase, IDisposable
{
    private const string WarningIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M1 21h22L12 2 1 21zm12-3h-2v-2h2v2zm0-4h-2v-4h2v4z\"/>";
    private const string DeleteIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>";

    [CascadingParameter]
    private IMudDialogInstance? MudDialog { get; set; }

    [Parameter]
    public IMakeItem? MakeItem { get; set; }

    [Inject]
    private IStateService StateService { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The body and the button row go into MudDialog's DialogContent and DialogActions
        // fragments, and the inline style fixes the width at 900 pixels on the gray background.
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "Style", "background-color: var(--mud-palette-background-gray); width: 900px;");
        builder.AddAttribute(2, "DialogContent", (RenderFragment)(dialogContent =>
        {
            dialogContent.OpenComponent<KonStack>(3);
            dialogContent.AddAttribute(4, "ChildContent", (RenderFragment)(stack =>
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
                        row.OpenComponent<MudText>(19);
                        row.AddComponentParameter(20, "Typo", Typo.h6);
                        row.AddAttribute(21, "ChildContent", (RenderFragment)(text =>
                        {
                            text.AddContent(22, Resources.ItemCancelled);
                        }));
                        row.CloseComponent();
                    }));
                    alert.CloseComponent();
                }));
                stack.CloseComponent();
                stack.OpenComponent<MakeItemCard>(23);
                stack.AddComponentParameter(24, "MakeItem", MakeItem);
                // ShowActions is false, so the card shows the item without its own action buttons
                // and OK remains the only control.
                stack.AddComponentParameter(25, "ShowActions", false);
                stack.CloseComponent();
            }));
            dialogContent.CloseComponent();
        }));
        builder.AddAttribute(26, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<StateActionButton>(27);
            actions.AddComponentParameter(28, "Variant", Variant.Filled);
            actions.AddComponentParameter(29, "Color", Color.Dark);
            actions.AddComponentParameter(30, "Class", "px-8 py-3");
            actions.AddComponentParameter(31, "StartIcon", DeleteIcon);
            actions.AddComponentParameter(32, "Size", Size.Large);
            actions.AddComponentParameter(33, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, FinishMakeItemAsync));
            actions.AddAttribute(34, "ChildContent", (RenderFragment)(button =>
            {
                button.AddContent(35, Resources.Ok);
            }));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        // MakeItem must be set before initialization; it is dereferenced here without a null
        // check.
        MakeItem!.Changed += OnMakeItemChanged;
    }

    public void Dispose()
    {
        MakeItem!.Changed -= OnMakeItemChanged;
    }

    private void OnMakeItemChanged(IMakeItem makeItem, MakeItemChangeType change)
    {
        // Both conditions must hold: a status change that leaves the item unfinished keeps the
        // dialog open, and non-status changes are ignored even when the item is finished.
        if (change == MakeItemChangeType.Status && MakeItem!.IsFinished)
        {
            // InvokeAsync runs the close on the component's dispatcher, wherever the Changed event
            // happens to be raised from.
            InvokeAsync(() =>
            {
                MudDialog!.Close();
            });
        }
    }

    private async Task FinishMakeItemAsync()
    {
        // The finished check avoids a second finish command when the item was already finished
        // elsewhere; in that case OK just closes the dialog.
        if (!MakeItem!.IsFinished)
        {
            // The command uses the item's own Station value, not the station this dialog is shown
            // on.
            FinishMakeItem command = new()
            {
                Item = MakeItem.Id,
                Station = MakeItem.Station,
            };
            await StateService.FinishMakeItemAsync(command);
        }

        // Close runs on both paths, after the state service call completes when one was made.
        MudDialog!.Close();
    }
}
