/*
 * Runs one station automation on a background worker while the service is started and the site
 * info has automation enabled. The constructor creates the backgrounder with ProcessAsync as its
 * work item, reads the initial enabled flag and subscribes to site info changes. Start and each
 * site info change lead to EvaluateStatus. On a change to running, it builds and initializes the
 * station and starts the backgrounder; on a change to stopped, it stops the backgrounder. Station
 * automations reach back through IAutomationHost.RequestWake to wake the worker early.
 */
using Dorroza.Application;
using Dorroza.Settings;
using Dorroza.SiteInfo;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.State.Services.Monitoring.Automation;
using Station = Dorroza.Settings.Site.Station;

/// <summary>
/// Manages the lifecycle of a <see cref="IStationAutomation"/> instance.  Monitors the site configuration for automation
/// enablement and drives the automation loop on a background thread.
/// </summary>
internal class AutomationService : IAutomationService, IAutomationHost
{
    private readonly IBackgrounder _backgrounder;
    private bool _enabled;
    private readonly int _hostDevice;
    private readonly ISettingsService _settingsService;
    private readonly ISiteInfoService _siteInfoService;
    private bool _started;
    private readonly IAutomationStatus _status;
    private IStationAutomation? _station;
    private readonly IStationAutomationFactory _stationFactory;

    internal IStationAutomation? Station => _station;

    public AutomationService(
        IAutomationStatus status,
        IStationAutomationFactory stationFactory,
        ISiteInfoService siteInfoService,
        ISettingsService settingsService,
        IDeviceHostConfigProperties hostDevice,
        IBackgrounderFactory backgrounderFactory,
        ILogger<AutomationService> logger)
    {
        // The backgrounder exists before any station does, so ProcessAsync must not run until
        // EvaluateStatus has assigned _station and called _backgrounder.Start.
        _backgrounder = backgrounderFactory.Create(ProcessAsync, logger);
        _hostDevice = hostDevice.Number;
        _settingsService = settingsService;
        _siteInfoService = siteInfoService;
        _stationFactory = stationFactory;
        _status = status;
        // A missing site info object counts as disabled.
        _enabled = _siteInfoService.GetSiteInfo()?.AutomationEnabled ?? false;

        // Toggling the site flag re-reads _enabled and re-runs EvaluateStatus.
        _siteInfoService.SiteInfoChanged += SiteInfoService_SiteInfoChanged;
    }

    public void RequestWake()
    {
        // Station automations call this when an item with automation data is added to their queue.
        _backgrounder.Wake();
    }

    public void Start()
    {
        // Start alone does not run anything; EvaluateStatus also needs _enabled to be true.
        _started = true;
        EvaluateStatus();
    }

    /// <summary>
    /// Stop tears down unconditionally and sets _status.IsRunning to false.
    /// </summary>
    public void Stop()
    {
        _backgrounder.Stop();
        _station?.Terminate();
        _station = null;
        _started = false;
        _status.IsRunning = false;
    }

    private IStationAutomation? CreateStation()
    {
        // A device with no settings or no assigned station yields no automation.
        Settings.Site.DeviceSettings? device = _settingsService.GetDevice(_hostDevice, false);

        if (device == null || device.Station == null)
        {
            return null;
        }

        Settings.Site.Station? station = _settingsService.GetStation(device.Station.Value, false);

        if (station == null)
        {
            return null;
        }

        // The factory returns null for station types it has no automation for.
        return _stationFactory.CreateStation(station, this);
    }

    private void EvaluateStatus()
    {
        bool shouldRun = _started && _enabled;

        // The code acts only when the desired state differs from IsRunning, so repeated Start
        // calls or unchanged site info events do not rebuild the station.
        if (_status.IsRunning != shouldRun)
        {
            if (shouldRun)
            {
                _station = CreateStation();

                if (_station != null)
                {
                    // Initialize runs before the backgrounder starts, so the station's queue
                    // subscription and tracker are active before its first ProcessAsync.
                    _station.Initialize();
                    _backgrounder.Start();
                }
            }
            else
            {
                _backgrounder.Stop();
            }

            // IsRunning follows shouldRun even when CreateStation returned null, so later
            // evaluations with the same inputs do not try to create a station again.
            _status.IsRunning = shouldRun;
        }
    }

    internal async Task<int> ProcessAsync(CancellationToken cancellationToken)
    {
        // The null-forgiving operator relies on the backgrounder being started only after _station
        // is set.
        return await _station!.ProcessAsync(cancellationToken);
    }

    private void SiteInfoService_SiteInfoChanged()
    {
        _enabled = _siteInfoService.GetSiteInfo()?.AutomationEnabled ?? false;
        EvaluateStatus();
    }
}
