/*
 * Tracks the station assigned to the host device and mirrors that station's open state. Settings
 * are resolved from the device's station number and are re-read when the device or its station
 * changes. SetState then rebinds to the live station object from app state and forwards its
 * IsOpenChanged through this class's own event. An unassigned device gets an empty Station with
 * number 0, and IsOpen stays true.
 */
using Station = Dorroza.Settings.Site.Station;
using Dorroza.Application;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.State;

namespace Dorroza.Shell.Services;

/// <summary>
///     Manages the current station state and settings for a device.
/// </summary>
internal class CurrentStation : ICurrentStation
{
    private readonly IDeviceHost _deviceHost;
    private readonly ISettingsService _settingsService;
    private readonly IState _state;
    private Station? _stationSettings;
    private IStation? _stationState;
    /// <summary>
    /// Stays true whenever no live station is bound.
    /// </summary>
    private bool _isOpen = true;

    public Station? Settings => _stationSettings;

    /// <summary>
    /// Number 0 means unassigned; the constructor's InitializeSettings call guarantees
    /// _stationSettings is set.
    /// </summary>
    public bool IsAssigned => _stationSettings!.Number != 0;

    public bool IsOpen => _isOpen;

    /// <summary>
    ///     Event triggered when the <see cref="IStation"/> is open state changes.
    /// </summary>
    public event Action<bool>? IsOpenChanged;

    /// <summary>
    ///     Initializes a new instance of the <see cref="CurrentStation"/> class.
    /// </summary>
    /// <param name="deviceHost">
    ///     The <see cref="IDeviceHost"/> instance representing the current device.
    /// </param>
    /// <param name="state">
    ///     The <see cref="IState"/> instance representing the app state.
    /// </param>
    /// <param name="settingsService">
    ///     The <see cref="ISettingsService"/> instance.
    /// </param>
    public CurrentStation(IDeviceHost deviceHost, IState state, ISettingsService settingsService)
    {
        _deviceHost = deviceHost;
        _state = state;
        _settingsService = settingsService;

        _settingsService.DeviceChanged += OnDeviceChanged;
        _settingsService.StationChanged += OnStationChanged;
        _state.StateLoaded += OnStateLoaded;

        // Settings must load before SetState, because SetState reads IsAssigned.
        InitializeSettings();
        SetState();
    }

    public void Dispose()
    {
        _settingsService.DeviceChanged -= OnDeviceChanged;
        _settingsService.StationChanged -= OnStationChanged;
        _state.StateLoaded -= OnStateLoaded;

        if (_stationState is not null)
        {
            _stationState.IsOpenChanged -= OnIsOpenChanged;
        }
    }

    private void OnDeviceChanged(int number)
    {
        if (number == _deviceHost.Number)
        {
            InitializeSettings();
            SetState();
        }
    }

    private void OnStationChanged(int number)
    {
        // Ignores changes to stations other than the one currently assigned.
        if (number == _stationSettings!.Number)
        {
            InitializeSettings();
            SetState();
        }
    }

    /// <summary>
    /// Loaded state may hold new station objects, so the handler rebinds.
    /// </summary>
    private void OnStateLoaded()
    {
        SetState();
    }

    public void InitializeSettings()
    {
        DeviceSettings? device = _settingsService.GetDevice(_deviceHost.Number, true);
        if (device is null || device.Station is null)
        {
            // The empty Station keeps _stationSettings non-null and makes IsAssigned false.
            _stationSettings = new Station();
            return;
        }
        _stationSettings = _settingsService.GetStation(device.Station.Value, true);
    }

    private void SetState()
    {
        // Unhooks the old station object so a stale instance no longer drives IsOpen.
        _isOpen = true;
        if (_stationState is not null)
        {
            _stationState.IsOpenChanged -= OnIsOpenChanged;
            _stationState = null;
        }

        if (!IsAssigned)
        {
            return;
        }

        _stationState = _state.GetStation(_stationSettings!.Number);
        if (_stationState is null)
        {
            return;
        }

        _isOpen = _stationState.IsOpen;
        // Removing before adding keeps the handler attached only once.
        _stationState.IsOpenChanged -= OnIsOpenChanged;
        _stationState.IsOpenChanged += OnIsOpenChanged;

        // Raises IsOpenChanged after every rebind, even if the value is unchanged, so listeners
        // resync.
        OnIsOpenChanged(_isOpen);
    }

    private void OnIsOpenChanged(bool value)
    {
        _isOpen = value;
        IsOpenChanged?.Invoke(value);
    }

    public bool StatusFiltersVisible()
    {
        // True when either the all filter or the in-progress filter is visible.
        return Settings!.FilterAllVisible || Settings.FilterInProgressVisible;
    }
}
