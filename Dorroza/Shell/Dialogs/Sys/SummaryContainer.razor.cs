/*
 * Builds a summary view model for a system dialog from site info, the host's site, state event
 * counts and, on the leader device, the cached last historical push times, and re-renders after
 * each load. Initialization creates a debouncer and subscribes to scale and state-summary events.
 * The async initialization then loads device data before state data. Later state-summary changes
 * reload only the state part through the debouncer, while scale changes only re-render.
 */
using Dorroza.Application;
using Dorroza.Devices;
using Dorroza.Historical;
using Dorroza.Historical.Synchronizers;
using Dorroza.SiteInfo;
using Dorroza.State.Services;
using Dorroza.Threading;
using Dorroza.Shell.Components;
using Dorroza.Shell.Services;
using Dorroza.Shell.Utilities;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Dialogs.Sys;

public partial class SummaryContainer : BaseComponent
{
    [Inject] private ILayoutService LayoutService { get; set; } = null!;
    [Inject] private IScaleManager ScaleManager { get; set; } = null!;
    [Inject] private IDeviceEnvironment DeviceEnvironment { get; set; } = null!;
    [Inject] private IHistoricalDataSummary HistoricalDataSummary { get; set; } = null!;
    [Inject] private IStateAggregator StateAggregator { get; set; } = null!;
    [Inject] private ISiteInfoService SiteInfoService { get; set; } = null!;
    [Inject] private IDeviceService DeviceService { get; set; } = null!;
    [Inject] private IDeviceHostConfigProperties DeviceHost { get; set; } = null!;
    [Inject] private IDebouncerFactory DebouncerFactory { get; set; } = null!;

    private IDebouncer _debouncer = null!;

    /// <summary>
    /// LoadDeviceDataAsync replaces this whole instance, while LoadStateDataAsync changes the
    /// current instance in place.
    /// </summary>
    private ViewModel _viewModel = new();

    internal class ViewModel
    {
        public string BrandName { get; set; } = string.Empty;
        public string SiteName { get; set; } = string.Empty;
        public string Site { get; set; } = string.Empty;
        public int EventCount { get; set; }
        public int IgnoredEventCount { get; set; }
        public string LastEventIdentifier { get; set; } = string.Empty;
        public string LastEventTime { get; set; } = string.Empty;
        /// <summary>
        /// These two fields keep this text until a leader device fills them in, because
        /// LoadStateDataAsync only touches them when CurrentDevice is the leader.
        /// </summary>
        public string LastHistoricalDayPartTime { get; set; } = Resources.SeeLeader;
        public string LastHistoricalOrderTime { get; set; } = Resources.SeeLeader;
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        _debouncer = DebouncerFactory.Create();
        ScaleManager.ScaleChanged += OnScaleChanged;
        StateAggregator.StateSummaryChanged += StateSummaryChanged;
    }

    protected override async Task OnInitializedAsync()
    {
        // The order matters: device loading swaps in a new ViewModel, so running it after the
        // state load would reset the counts and event fields to their defaults.
        await LoadDeviceDataAsync();
        await LoadStateDataAsync();
    }

    public override void Dispose()
    {
        // Detaching from the events before disposing the debouncer means no later event reaches a
        // handler that uses the disposed debouncer.
        ScaleManager.ScaleChanged -= OnScaleChanged;
        StateAggregator.StateSummaryChanged -= StateSummaryChanged;
        _debouncer.Dispose();
        base.Dispose();
    }

    private async void StateSummaryChanged(object? sender, EventArgs args)
    {
        // Each notification hands the reload to the debouncer with a value of 500 instead of
        // loading directly, so a burst of changes need not cause one query per change.
        _debouncer.Debounce(500, () => LoadStateDataAsync());
    }

    private void OnScaleChanged(object? sender, int value)
    {
        ReRender();
    }

    private async Task LoadDeviceDataAsync()
    {
        _viewModel = new ViewModel();

        var site = SiteInfoService.GetSiteInfo();

        _viewModel.BrandName = site?.BrandName;
        _viewModel.SiteName = site?.SiteName;
        _viewModel.Site = DeviceHost.Site.ToString();

        ReRender();
    }

    private async Task LoadStateDataAsync()
    {
        var state = await StateAggregator.GetStateSummaryAsync();

        if (state != null)
        {
            _viewModel.EventCount = state.EventCount;
            _viewModel.IgnoredEventCount = state.IgnoredEventCount;
            // This defaults to a dash and is replaced only when the summary carries an identifier.
            // For example, sequence 42 from device 3 is formatted with the SequenceFrom resource
            // and the name of device 3.
            _viewModel.LastEventIdentifier = "-";
            // The timestamp is converted to local time and shown as time only, and a missing value
            // becomes a dash. When the summary is null, all of these fields keep their previous
            // values.
            _viewModel.LastEventTime = state.LastEventTime.HasValue ? state.LastEventTime!.Value.ToLocalTime().DateTime.ToLongTimeString() : "-";

            if (state.LastEventIdentifier != null)
            {
                _viewModel.LastEventIdentifier = string.Format(Resources.SequenceFrom, state.LastEventIdentifier.Sequence, GetDeviceName(state.LastEventIdentifier.Device));
            }
        }

        if (CurrentDevice.IsLeader())
        {
            var lastHistoricalDayPartTime = HistoricalDataSummary.GetCachedLastPush(SynchronizerType.DayPart);
            var lastHistoricalOrderTime = HistoricalDataSummary.GetCachedLastPush(SynchronizerType.Order);

            // Cached push times use the "G" pattern (general date with long time in the current
            // culture). A null cache entry shows Unknown rather than the SeeLeader default.
            _viewModel.LastHistoricalDayPartTime = lastHistoricalDayPartTime != null ? lastHistoricalDayPartTime.Value.ToLocalTime().ToString("G") : Resources.Unknown;
            _viewModel.LastHistoricalOrderTime = lastHistoricalOrderTime != null ? lastHistoricalOrderTime.Value.ToLocalTime().ToString("G") : Resources.Unknown;
        }

        ReRender();
    }

    /// <summary>
    /// Returns Unknown when the service has no device for that number.
    /// </summary>
    private string GetDeviceName(int deviceNumber)
    {
        var device = DeviceService.GetDevice(deviceNumber);

        if (device != null)
        {
            return device.Name;
        }

        return Resources.Unknown;
    }
}
