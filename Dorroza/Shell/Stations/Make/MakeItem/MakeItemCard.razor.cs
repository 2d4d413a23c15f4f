/*
 * Shows one make item as a card and opens a details dialog for it on request. Between
 * OnInitialized and Dispose it listens to the item's Changed event and asks for a debounced
 * re-render on status or cancel changes.
 */
using Dorroza.Shell.Components;
using Dorroza.Shell.Constants;
using Dorroza.Shell.Extensions;
using Dorroza.Shell.Stations.Make.Dialogs.MakeItemDetails;
using Dorroza.State;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Stations.Make.MakeItem;

public partial class MakeItemCard : BaseComponent
{
    [Parameter]
    public IMakeItem MakeItem { get; set; } = null!;

    /// <summary>
    /// Defaults to true, so actions are shown unless the parent passes false.
    /// </summary>
    [Parameter]
    public bool ShowActions { get; set; } = true;

    [Parameter]
    public bool FinishOnly { get; set; }

    [Inject]
    private IDialogService DialogService { get; set; } = null!;

    protected override void OnInitialized()
    {
        base.OnInitialized();

        MakeItem.Changed += ItemChanged;
    }

    public override void Dispose()
    {
        // Detaching before base disposal keeps later item changes from reaching this card.
        MakeItem.Changed -= ItemChanged;

        base.Dispose();
    }

    /// <summary>
    /// Only status changes (start and finish) and a cancel affect the progress, timer and action
    /// rendering, so other change types are ignored.
    /// </summary>
    private void ItemChanged(IMakeItem makeItem, MakeItemChangeType change)
    {
        switch (change)
        {
            case MakeItemChangeType.Status:
            case MakeItemChangeType.Canceled:
                // Status and cancel changes both go through ReRenderDebounced rather than a direct
                // re-render.
                ReRenderDebounced();
                break;
        }
    }

    private async Task OpenItemAsync()
    {
        // The expression picks the dialog's MakeItem property by type, so a renamed property fails
        // at compile time rather than at run time.
        DialogParameters<MakeItemDetailsDialog> parameters = new()
        {
            { x => x.MakeItem, MakeItem }
        };

        // No title is passed; the blurred options come from the shared DialogConstants.
        await DialogService.ShowAsync<MakeItemDetailsDialog>(null, parameters, DialogConstants.OptionsBlurred);
    }
}
