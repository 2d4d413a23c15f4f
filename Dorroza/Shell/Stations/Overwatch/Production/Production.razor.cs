/*
 * Lists the non-virtual Make stations from settings, sorted by name, and sizes the view from the
 * window height. Inside a MudBlazor dialog it starts with items hidden and becomes initialized
 * only when a 300 ms scheduled callback runs and re-renders. Outside a dialog it is initialized at
 * once. Station changes reload the list and request a debounced re-render until Dispose
 * unsubscribes.
 */
using Dorroza.Devices.Peering;
using Dorroza.Settings.Site;
using Dorroza.Shell.Services;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Stations.Overwatch.Production;

public partial class Production
{
    [Inject] private Shell.Utilities.IScaleManager ScaleManager { get; set; } = null!;
    [Inject] private IActionScheduler ActionScheduler { get; set; } = null!;
    [Inject] private ILayoutService LayoutService { get; set; } = null!;
    [Inject] private IDeviceStatusService DeviceStatusService { get; set; } = null!;
    [CascadingParameter] private IMudDialogInstance? MudDialog { get; set; }

    private void Close() => MudDialog!.Cancel();

    private IEnumerable<StationInfo> _stations = [];
    private bool _showItems = true;
    private bool _showItemsBacklog = true;
    private bool _showItemsReleased = true;
    private bool _showItemsInProgress = true;
    private bool _initialized = false;
    private bool _showReadyOrders = false;

    protected override void OnInitialized()
    {
        base.OnInitialized();

        LoadData();

        SettingsService.StationChanged += OnStationChanged;

        if (MudDialog is not null)
        {
            // In a dialog, _showItems starts false and _initialized stays false until the delayed
            // callback below runs.
            _showItems = false;

            ActionScheduler.RunIn(TimeSpan.FromMilliseconds(300), () =>
            {
                _initialized = true;
                ReRender();
            });
        }
        else
        {
            _initialized = true;
        }
    }

    public override void Dispose()
    {
        SettingsService.StationChanged -= OnStationChanged;

        base.Dispose();
    }

    private void OnIsOpenChanged()
    {
        LoadData();
        ReRenderDebounced();
    }

    private void OnStationChanged(int number)
    {
        LoadData();
        ReRenderDebounced();
    }

    private void LoadData()
    {
        // Where, Select and OrderBy are deferred, so they run again each time _stations is
        // enumerated.
        _stations = SettingsService
            .GetStations()
            .Where(i => i.Type == StationType.Make && !i.IsVirtual)
            .Select(i => new StationInfo(i))
            .OrderBy(i => i.Settings.Name);
    }

    private int GetHeight()
    {
        int value = LayoutService.WindowHeight;

        // When the scale does not already affect pixels, the height is converted to unscaled
        // units. At scale 125, 1000 becomes floor(1000 / 1.25) = 800.
        if (!ScaleManager.ScaleAffectsPixels)
            value = (int)Math.Floor(value / (ScaleManager.Scale / (decimal)100));

        // Subtracts 190 in a dialog and 220 otherwise, so 800 becomes 610 or 580.
        if (MudDialog is not null)
            value -= 190;
        // Production
        else
            value -= 220;

        return value;
    }

    private record StationInfo(Station Settings);
}
