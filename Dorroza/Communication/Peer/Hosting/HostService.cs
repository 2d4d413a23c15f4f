/*
 * Keeps a peer host listening on the endpoint of one configured host device, and starts or stops
 * it when the service is enabled or disabled, device settings finish loading, the device's
 * endpoint changes, or network availability changes. A small state machine in _hostOperationState
 * records whether a start or stop is still pending. Host status events are handled on a separate
 * task under _hostLock, and once a final status arrives they settle that state to Running or Idle.
 * A start wanted while a stop is still pending is held in _restartRequested and carried out only
 * when the host reports Stopped. Nothing starts until Enable is called and device settings are
 * loaded.
 */
using Dorroza.Application;
using Dorroza.Devices;
using System.Net;
using Dorroza.Threading.Tasks;

namespace Dorroza.Communication.Peer.Hosting;

using Device = Dorroza.Devices.Device;

/// <summary>
///     Represents an object who hosts the Peer Service.
/// </summary>
internal class HostService : IHostService, IDisposable
{
    /// <summary>
    /// Serializes the state changes made by the network, settings, host-status and endpoint
    /// handlers, which can arrive on different threads.
    /// </summary>
    private readonly Lock _hostLock = new();

    private readonly ICommunicationStatus _communicationStatus;

    private readonly IDeviceService _deviceService;

    private readonly IDeviceSettingsProvider _deviceSettingsProvider;

    /// <summary>
    /// Set from the provider at construction and then to true by SettingsLoaded; no path here sets
    /// it back to false. While it is false, endpoint changes and a restored network never start the
    /// host.
    /// </summary>
    private bool _deviceSettingsLoaded;

    private bool _enabled;

    private readonly IHost _host;

    /// <summary>
    /// The host device's number, read once. It is used to look up the endpoint and to filter
    /// DeviceChanged events.
    /// </summary>
    private readonly int _hostDevice;

    /// <summary>
    /// Moves Idle to StartRequested when a start is issued, and StopRequested is entered when a
    /// stop is issued. A final host status then settles it: Running stays Running, and every other
    /// final status returns it to Idle.
    /// </summary>
    private HostOperationState _hostOperationState = HostOperationState.Idle;

    /// <summary>
    /// Null until the host device supplies an address; the IPAddress property then falls back to
    /// IPAddress.Any.
    /// </summary>
    private IPAddress? _ipAddress;
    private readonly ILogger<HostService> _logger;

    /// <summary>
    /// Null until the host device supplies a port; the Port property then falls back to the
    /// configured settings port.
    /// </summary>
    private int? _port;

    /// <summary>
    /// Marks a start that has to wait for an in-flight stop. HandlePendingRestartIfNeeded clears it
    /// and starts the host when the host reports Stopped.
    /// </summary>
    private bool _restartRequested;

    private readonly HostingSettings _settings;

    private readonly ITaskStatics _taskStatics;

    /// <summary>
    /// The host device's IP endpoint setting number. It stays null until the first OnDeviceChanged,
    /// and no int notification matches null.
    /// </summary>
    private int? _ipAddressSettings;

    /// <summary>
    ///     Initializes instances of the <see cref="HostService" /> class.
    /// </summary>
    /// <param name="settings">The host settings.</param>
    /// <param name="host">
    ///     The <see cref="IHost" />.
    /// </param>
    /// <param name="deviceService">The device service.</param>
    /// <param name="deviceSettingsProvider">The device settings provider.</param>
    /// <param name="communicationStatus">The communication status.</param>
    /// <param name="hostDevice">The Host device configuration properties.</param>
    /// <param name="taskStatics">The task statics.</param>
    /// <param name="logger">
    ///     The <see cref="ILogger" />.
    /// </param>
    public HostService(HostingSettings settings, IHost host, IDeviceService deviceService, IDeviceSettingsProvider deviceSettingsProvider, ICommunicationStatus communicationStatus, IDeviceHostConfigProperties hostDevice, ITaskStatics taskStatics, ILogger<HostService> logger)
    {
        _communicationStatus = communicationStatus;
        _deviceService = deviceService;
        _host = host;
        _hostDevice = hostDevice.Number;
        _logger = logger;
        _settings = settings;
        _taskStatics = taskStatics;
        _communicationStatus.NetworkAvailabilityChanged += CommunicationStatus_NetworkAvailabilityChanged;
        _deviceSettingsProvider = deviceSettingsProvider;
        _deviceSettingsProvider.SettingsLoaded += DeviceSettingsProvider_SettingsLoaded;
        _deviceSettingsProvider.IPEndpointSettingChanged += DeviceSettingsProvider_IPEndpointSettingChanged;
        // Read after subscribing to SettingsLoaded, so a load that completes either before or
        // after the subscription still leaves the flag true.
        _deviceSettingsLoaded = _deviceSettingsProvider.IsSettingsLoaded;
        _host.StatusChanged += Host_StatusChanged;
    }

    /// <summary>
    ///     Gets the listening IP address.
    /// </summary>
    public IPAddress IPAddress
        => _ipAddress ?? IPAddress.Any;

    /// <summary>
    ///     Gets the listening port.
    /// </summary>
    public int Port
        => _port ?? _settings.Port;

    /// <summary>
    ///     Occurs when the host's status has changed.
    /// </summary>
    public event Action<HostingStatus> StatusChanged
    {
        // Forwards to the host's own event, so outside subscribers get raw host statuses on the
        // host's thread rather than the deferred handling below.
        add => _host.StatusChanged += value;
        remove => _host.StatusChanged -= value;
    }

    #region IHostService Members

    /// <summary>
    ///     Disables the host service.
    /// </summary>
    public void Disable()
    {
        using(_hostLock.EnterScope())
        {
            _enabled = false;
            // Detached so that updates to the host device no longer trigger a restart while
            // disabled.
            _deviceService.DeviceChanged -= DeviceService_DeviceChanged;

            // Avoids issuing a second stop while one is pending. From Idle this still calls Stop
            // and marks StopRequested.
            if(_hostOperationState != HostOperationState.StopRequested)
                StopHostOperation();
        }
    }

    /// <summary>
    ///     Enables the host service.
    /// </summary>
    public void Enable()
    {
        _enabled = true;
        // Attached before the first refresh so that later updates to the host device are seen.
        _deviceService.DeviceChanged += DeviceService_DeviceChanged;
        // firstCall forces the endpoint to be reloaded and applied even when it equals the stored
        // values.
        OnDeviceChanged(true);
    }

    #endregion

    private void CommunicationStatus_NetworkAvailabilityChanged(bool available)
    {
        using(_hostLock.EnterScope())
        {
            if(available)
                HandleNetworkRestored();
            else
                HandleNetworkLost();
        }
    }

    private void HandleNetworkRestored()
    {
        // From Idle the host starts at once. If a stop is pending, the start is deferred until
        // Stopped. If a start is pending or the host is running, nothing happens.
        if(CanStartHost())
        {
            if(_hostOperationState == HostOperationState.Idle)
                StartHostOperation();
            else if(_hostOperationState == HostOperationState.StopRequested)
                _restartRequested = true;
        }
    }

    private void HandleNetworkLost()
    {
        // Only a pending start or a running host is stopped, and a host bound to loopback is left
        // running. The default IPAddress.Any is not loopback, so it does stop.
        if(ShouldStopForNetworkLoss())
            StopHostOperation();
    }

    private bool CanStartHost()
        => _enabled && _deviceSettingsLoaded;

    private bool ShouldStopForNetworkLoss()
        => (_hostOperationState == HostOperationState.StartRequested || _hostOperationState == HostOperationState.Running)
            && !IPAddress.IsLoopback(IPAddress);

    private void StopHostOperation()
    {
        _hostOperationState = HostOperationState.StopRequested;
        _logger.LogInformation("Stopping host on {IPAddress}:{Port}", IPAddress, Port);
        _host.Stop();
    }

    private void DeviceService_DeviceChanged(DeviceChange change)
    {
        // Only updates to the host device matter. The endpoint comparison in OnDeviceChanged
        // decides whether anything is redone.
        if(change.Type == DeviceChangeType.Updated && change.Device == _hostDevice)
            OnDeviceChanged(false);
    }

    private void Host_StatusChanged(HostingStatus status)
        => _taskStatics.Run(() => HandleStatusChangedDeferred(status));

    private void HandleStatusChangedDeferred(HostingStatus status)
    {
        using(_hostLock.EnterScope())
        {
            // Starting is ignored. For example, a start that hits PortInUse reports PortInUse and
            // then Stopped, and each of these sets Idle.
            if(IsStableHostStatus(status))
            {
                ResetOperationState(status);
                HandlePendingRestartIfNeeded(status);
            }
        }
    }

    private static bool IsStableHostStatus(HostingStatus status)
        => status == HostingStatus.Running ||
            status == HostingStatus.Stopped ||
            status == HostingStatus.AddressMismatch ||
            status == HostingStatus.PortInUse ||
            status == HostingStatus.UnknownFailure;

    /// <summary>
    /// Running maps to Running, and Stopped or any failure status maps to Idle, which lets a later
    /// start proceed.
    /// </summary>
    private void ResetOperationState(HostingStatus status)
        => _hostOperationState = status == HostingStatus.Running ? HostOperationState.Running : HostOperationState.Idle;

    private void HandlePendingRestartIfNeeded(HostingStatus status)
    {
        if(ShouldRestartAfterStop(status))
        {
            _restartRequested = false;
            StartHostOperation();
        }
    }

    /// <summary>
    /// Only Stopped consumes a pending restart. For example, an endpoint change while running sets
    /// the flag and stops the host. The later Stopped then resets to Idle and starts on the new
    /// endpoint. A failure status keeps the flag until its following Stopped.
    /// </summary>
    private bool ShouldRestartAfterStop(HostingStatus status)
        => _restartRequested && status == HostingStatus.Stopped && _enabled && _deviceSettingsLoaded;

    private void StartHostOperation()
    {
        // Prevents a duplicate Start call while one is still pending.
        if(_hostOperationState != HostOperationState.StartRequested)
        {
            _hostOperationState = HostOperationState.StartRequested;
            _logger.LogInformation("Starting host on {IPAddress}:{Port}", IPAddress, Port);
            // Uses the property fallbacks, so a missing device endpoint binds IPAddress.Any on the
            // settings port.
            _host.Start(IPAddress, Port);
        }
    }
    private void DeviceSettingsProvider_SettingsLoaded()
    {
        using(_hostLock.EnterScope())
        {
            _deviceSettingsLoaded = true;

            if(_enabled)
            {
                // Follows the same rules as a restored network: start from Idle, or defer behind a
                // pending stop.
                if(_hostOperationState == HostOperationState.Idle)
                    StartHostOperation();
                else if(_hostOperationState == HostOperationState.StopRequested)
                    _restartRequested = true;
            }
        }
    }

    private void DeviceSettingsProvider_IPEndpointSettingChanged(int number)
    {
        // Refreshes only when the changed setting is the one the host device's endpoint comes
        // from.
        if(number == _ipAddressSettings)
            OnDeviceChanged(false);
    }

    private void OnDeviceChanged(bool firstCall)
    {
        // A missing device clears the stored endpoint, so the fallbacks apply.
        Device? device = _deviceService.GetDevice(_hostDevice);

        // Without firstCall, the endpoint is reapplied only if the port or address differs from
        // the stored values. The setting number is refreshed only in that case as well.
        if(firstCall || device?.Port != _port || device?.IPAddress != _ipAddress)
        {
            _ipAddress = device?.IPAddress;
            _port = device?.Port;
            _ipAddressSettings = device?.IPEndpoint;
            OnEndpointChanged();
        }
    }

    private void OnEndpointChanged()
    {
        using(_hostLock.EnterScope())
        {
            // Before settings load, the endpoint is stored but nothing starts. SettingsLoaded
            // later starts the host with the stored values.
            if(!_deviceSettingsLoaded)
                return;

            HandleEndpointChange();
        }
    }

    private void HandleEndpointChange()
    {
        // Left set when a stop is already pending, so the restart follows the Stopped status.
        _restartRequested = true;

        // A start that is pending or running is stopped first and restarts after Stopped. Only
        // Idle starts immediately and clears the flag.
        if(_hostOperationState == HostOperationState.StartRequested || _hostOperationState == HostOperationState.Running)
        {
            StopHostOperation();
        }
        else if(_hostOperationState == HostOperationState.Idle)
        {
            _restartRequested = false;
            StartHostOperation();
        }
    }

    /// <summary>
    ///     Releases all resources used by this instance.
    /// </summary>
    public void Dispose()
    {
        // Detaches every handler attached in the constructor.
        _communicationStatus.NetworkAvailabilityChanged -= CommunicationStatus_NetworkAvailabilityChanged;
        _deviceSettingsProvider.SettingsLoaded -= DeviceSettingsProvider_SettingsLoaded;
        _deviceSettingsProvider.IPEndpointSettingChanged -= DeviceSettingsProvider_IPEndpointSettingChanged;
        _host.StatusChanged -= Host_StatusChanged;
    }

    /// <summary>
    ///     Represents the operational state of the HostService.
    /// </summary>
    private enum HostOperationState
    {
        Idle,
        StartRequested,
        Running,
        StopRequested,
    }
}
