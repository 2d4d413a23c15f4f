/*
 * Offers an undo snackbar when this device finishes an item at the current make station, and
 * recalls the item if the action is clicked. A status change must pass every filter in
 * OnItemStatusChanged before Show replaces any existing snackbar. Recall reads the item and its
 * order again. A canceled or rejected item only closes the snackbar, and an item from a finished
 * order closes it and shows an error. Any other item is sent to the state service as a recall
 * request and the component re-renders.
 */
using Dorroza.Shell.Stations.Make.Dialogs;
using Dorroza.Components.Device;
using Dorroza.Shell.Components;
using Dorroza.Shell.Services;
using Dorroza.Shell.Stations.Make.Services;
using Dorroza.State;
using Dorroza.State.Services;
using MudBlazor;

namespace Dorroza.Shell.Stations.Make.Monitors;

public partial class RecallLastItemMonitor : BaseComponent
{
    [Inject]
    private IFinishAllService FinishAllService { get; set; }

    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private ICurrentMakeStation CurrentMakeStation { get; set; }

    [Inject]
    private IStateService StateService { get; set; }

    [Inject]
    private IMessageDialogService MessageDialogService { get; set; }

    [Inject]
    private ILogger<RecallLastItemMonitor> Logger { get; set; }

    /// <summary>
    /// Only one snackbar is tracked at a time, and Show and Hide keep this field in step with what
    /// is displayed.
    /// </summary>
    private Snackbar _currentSnackbar;

    protected override void OnInitialized()
    {
        base.OnInitialized();

        CurrentMakeStation.Queue.ItemStatusChanged += OnItemStatusChanged;
    }

    public override void Dispose()
    {
        CurrentMakeStation.Queue.ItemStatusChanged -= OnItemStatusChanged;

        base.Dispose();
    }

    private async Task Recall(Guid makeItemId)
    {
        Logger.LogInformation($"Recalling make item {makeItemId}");

        var makeItem = CurrentMakeStation.Queue.GetItem(makeItemId);

        // The item may have changed during the four seconds the snackbar is visible, so its state
        // is checked again here.
        if (makeItem.IsCanceled || makeItem.IsRejected)
        {
            Hide();

            return;
        }

        var order = State.GetOrder(makeItem.Order);

        if (order.IsFinished)
        {
            Hide();

            await MessageDialogService.PromptErrorAsync(Resources.CannotUndoOrderFinished);
        }
        else
        {
            var recallItem = new RecallItem
            {
                Station = CurrentMakeStation.Settings.Number,
                Item = makeItemId
            };

            // After a successful recall the snackbar is not removed here and is left to its own
            // timeout.
            await StateService.RecallMakeItemAsync(recallItem);

            ReRender();
        }
    }

    private void Hide()
    {
        if (_currentSnackbar is not null)
        {
            Snackbar.Remove(_currentSnackbar);

            _currentSnackbar = null;
        }
    }

    private void Show(IMakeItem makeItem)
    {
        Hide();

        // The key recall-{id} names the snackbar after its item, and the click handler captures
        // this item's Id, so a later snackbar never changes which item is recalled.
        _currentSnackbar = Snackbar.Add($"{
                makeItem.Name} {
                Resources.Finished}", Severity.Info, config =>
            {
                config.Action = Resources.Undo;
                config.ActionColor = Color.Dark;
                config.ActionVariant = Variant.Filled;
                config.ShowCloseIcon = false;
                config.VisibleStateDuration = 4000;
                config.OnClick = async snackbar => await Recall(makeItem.Id);
            },
            $"recall-{makeItem.Id}");
    }

    private void OnItemStatusChanged(IMakeItem makeItem, Status status)
    {
        if (!CurrentMakeStation.IsOpen)
        {
            return;
        }

        // Items finished during a finish-all run get no undo offer.
        if (FinishAllService.Running)
        {
            return;
        }

        if (makeItem.IsCanceled)
        {
            return;
        }

        if (status != Status.Finished)
        {
            return;
        }

        // Only the device that finished the item shows the undo, so other devices at the same
        // station show nothing.
        if (makeItem.FinishedDevice != CurrentDevice.Settings.Number)
        {
            return;
        }

        Show(makeItem);
    }
}
