/*
 * Collects errors from the device host, peer discovery and hosting, server authentication,
 * settings validation, state initialization and time zone monitors into a stack. The newest entry
 * is exposed as the current error. Start subscribes to those monitors' status events and Stop
 * detaches the handlers, so errors are gathered only between the two calls. Each handler maps a
 * status to a typed, localized message through AddError, or removes every entry of that type
 * through ClearErrors; either raises ErrorChanged when the top entry changes. A registration reset
 * from the server instead overwrites settings and restarts the application from a background task.
 */
using System.Net;
using Dorroza.Application.Initialization;
using Dorroza.Application.Restart;
using Dorroza.Communication;
using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Discovery;
using Dorroza.Communication.Peer.Hosting;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Server;
using Dorroza.Communication.Server.Activation;
using Dorroza.Devices;
using Dorroza.Settings;
using Dorroza.SiteInfo;
using Dorroza.State.Services;
using Dorroza.Threading.Tasks;
using Dorroza.TimeZone;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.Application.Status;

internal class ApplicationErrorService : IApplicationErrorServiceInternal
{
    /// <summary>
    /// Age in days of the last successful authentication at which a communication error becomes
    /// visible; it is compared with &gt;=.
    /// </summary>
    internal const int MaxOfflineDays = 30;


    public ApplicationErrorService
    (
        IDeviceHostMonitor deviceHostMonitor,
        IStateInitializer stateInitializer,
        ISettingsService settingsService,
        IServerCommunication serverCommunication,
        IPeerService peerService,
        ITimeZoneMonitor timeZoneMonitor,
        ICommunicationStatus communicationStatus,
        IDeviceHostConfigProperties deviceHostConfig,
        IDeviceService deviceService,
        PeerCommunicationSettings peerCommunicationSettings,
        ISettingsEditor settingsEditor,
        ISiteInfoService siteInfoService,
        ITimeZoneProvider timeZoneProvider,
        ITaskStatics taskStatics,
        IServiceProvider serviceProvider,
        ILogger<ApplicationErrorService> logger
    )
    {
        _communicationStatus = communicationStatus;
        _deviceHostConfig = deviceHostConfig;
        _deviceService = deviceService;
        _deviceHostMonitor = deviceHostMonitor;
        _errors = new List<ErrorInfo>();
        _logger = logger;
        _peerService = peerService;
        _peerCommunicationSettings = peerCommunicationSettings;
        _serverCommunication = serverCommunication;
        _serviceProvider = serviceProvider;
        _settingsService = settingsService;
        _stateInitializer = stateInitializer;
        _settingsEditor = settingsEditor;
        _siteInfoService = siteInfoService;
        _taskStatics = taskStatics;
        _timeZoneMonitor = timeZoneMonitor;
        _timeZoneProvider = timeZoneProvider;
    }


    /// <summary>
    /// Computed on each read from the last entry, so it is null when the stack is empty.
    /// </summary>
    public string? Error => GetError();

    /// <summary>
    /// Carries the current top message, possibly null, and the type just added or cleared; after a
    /// clear, that type need not match the new top entry.
    /// </summary>
    public event Action<string?, ErrorType?>? ErrorChanged;


    /// <summary>
    /// Only an exact repeat of the current top entry is suppressed. The same type and message lower
    /// in the stack can be pushed again, leaving duplicates that ClearErrors later removes
    /// together. Each accepted error is logged and pushed as the new top before the event fires.
    /// </summary>
    public void AddError
    (
        ErrorType type,
        string message
    )
    {
        if (_errors.Count > 0)
        {
            ErrorInfo top = _errors[^1];
            
            if (top.Type == type && top.Message == message)
            {
                return;
            }
        }
        
        _logger.LogError(message);
        _errors.Add(new ErrorInfo(type, message));
        ErrorChanged?.Invoke(Error, type);
    }


    /// <summary>
    /// Handlers receive statuses only after this call. Calling it twice without Stop attaches each
    /// handler twice.
    /// </summary>
    public void Start()
    {
        _deviceHostMonitor.StatusChanged += DeviceHostMonitor_StatusChanged;
        _peerService.DiscoveryStatusChanged +=  PeerService_DiscoveryStatusChanged;
        _peerService.HostingStatusChanged +=  PeerService_HostingStatusChanged;
        _serverCommunication.AuthenticationStatusChanged += ServerCommunication_AuthenticationStatusChanged;
        _settingsService.ValidationStatusChanged += SettingsService_ValidationStatusChanged;
        _stateInitializer.StatusChanged += StateInitializer_StatusChanged;
        _timeZoneMonitor.StatusChanged += TimeZoneMonitor_StatusChanged;
    }


    /// <summary>
    /// Detaches exactly the handlers Start attached; entries already in the stack stay.
    /// </summary>
    public void Stop()
    {
        _deviceHostMonitor.StatusChanged -= DeviceHostMonitor_StatusChanged;
        _peerService.DiscoveryStatusChanged -=  PeerService_DiscoveryStatusChanged;
        _peerService.HostingStatusChanged -=  PeerService_HostingStatusChanged;
        _serverCommunication.AuthenticationStatusChanged -= ServerCommunication_AuthenticationStatusChanged;
        _settingsService.ValidationStatusChanged -= SettingsService_ValidationStatusChanged;
        _stateInitializer.StatusChanged -= StateInitializer_StatusChanged;
        _timeZoneMonitor.StatusChanged -= TimeZoneMonitor_StatusChanged;
    }


    /// <summary>
    /// Walks backwards so RemoveAt never shifts an entry not yet visited. After RemoveAt(i), i
    /// equals the new count only if that entry was last, which means the visible error changed.
    /// Example: clearing Server from [Server A, Device B, Server C] removes C as the top, skips B,
    /// then removes A. The event fires once with message B.
    /// </summary>
    private void ClearErrors(ErrorType type)
    {
        bool top = false;

        for (int i = _errors.Count - 1; i >= 0; i--)
        {
            if (_errors[i].Type == type)
            {
                _errors.RemoveAt(i);

                if (i == _errors.Count) // Was top
                {
                    top = true;
                }
            }
        }

        if (top)
        {
            ErrorChanged?.Invoke(Error, type);
        }
    }


    /// <summary>
    /// Invalid, Disabled and NoSettings each push their own message, and any other status removes
    /// every Device entry at once.
    /// </summary>
    private void DeviceHostMonitor_StatusChanged(DeviceHostStatus status)
    {
        if (status  == DeviceHostStatus.Invalid)
        {
            AddError(ErrorType.Device, Resources.InvalidDevice);
            return;
        }

        if (status == DeviceHostStatus.Disabled)
        {
            AddError(ErrorType.Device, Resources.DisabledDevice);
            return;
        }

        if (status == DeviceHostStatus.NoSettings)
        {
            AddError(ErrorType.Device, Resources.NoDeviceSettings);
            return;
        }

        ClearErrors(ErrorType.Device);
    }


    private string? GetError()
    {
        return _errors.Count == 0 ? null : _errors[^1].Message;
    }


    /// <summary>
    /// Only these three statuses add an error, and other statuses change nothing. No handler in
    /// this class clears PeerDiscovery entries.
    /// </summary>
    private void PeerService_DiscoveryStatusChanged(DiscoveryStatus status)
    {
        if (status == DiscoveryStatus.AddressMismatch)
        {
            (IPAddress? devicesPreviousIPAddress, IPAddress? devicesIPAddress) = ResolvePeerDiscoveryAddressMismatchIps();
            _logger.LogCritical("IP address in settings {SettingsIPAddress} does not match the IP address of this device {DeviceIPAddress}.", devicesPreviousIPAddress, devicesIPAddress);
            // string.Format renders a null address as empty text; both addresses are null when the
            // resolver finds no mismatch.
            string error = string.Format(Resources.PeerDiscoveryIPAddressMismatch, devicesPreviousIPAddress, devicesIPAddress);
            AddError(ErrorType.PeerDiscovery, error);
        }
        else if (status == DiscoveryStatus.ListenPortFailure)
        {
            _logger.LogCritical("Failed listening on discovery port {Port}.", _peerCommunicationSettings.Peering.DiscoveryPort);
            string error = string.Format(Resources.PeerDiscoveryListenPortFailure, _peerCommunicationSettings.Peering.DiscoveryPort);
            AddError(ErrorType.PeerDiscovery, error);
        }
        else if (status == DiscoveryStatus.UnknownFailure)
        {
            AddError(ErrorType.PeerDiscovery, Resources.UnknownPeerFailure);
        }
    }


    /// <summary>
    /// Running clears every hosting error; statuses not listed leave the stack unchanged.
    /// </summary>
    private void PeerService_HostingStatusChanged(HostingStatus status)
    {
        if (status == HostingStatus.AddressMismatch)
        {
            _logger.LogCritical("Failed listening on hosting address {Address}.", _peerService.HostingIPAddress);
            string error = string.Format(Resources.PeerHostIPAddressFailure, _peerService.HostingIPAddress);
            AddError(ErrorType.PeerHosting, error);
        }
        else if (status == HostingStatus.PortInUse)
        {
            _logger.LogCritical("Failed listening on hosting port {Port}.", _peerService.HostingPort);
            string error = string.Format(Resources.PeerHostPortFailure, _peerService.HostingPort);
            AddError(ErrorType.PeerHosting, error);
        }
        else if (status == HostingStatus.UnknownFailure)
        {
            AddError(ErrorType.PeerHosting, Resources.UnknownPeerFailure);
        }
        else if (status == HostingStatus.Running)
        {
            ClearErrors(ErrorType.PeerHosting);
        }
    }


    /// <summary>
    /// Returns this device's configured address and the first local address for which IsLocal
    /// holds. It does so only when the configured address exists, is not loopback and is absent
    /// from the machine's local addresses; otherwise both values are null.
    /// </summary>
    private (IPAddress? PreviousIPAddress, IPAddress? IPAddress) ResolvePeerDiscoveryAddressMismatchIps()
    {
        IPAddress? deviceIPAddress = _deviceService.GetDevice(_deviceHostConfig.Number)?.IPAddress;

        if (deviceIPAddress == null || IPAddress.IsLoopback(deviceIPAddress))
        {
            return (null, null);
        }

        IReadOnlyList<IPAddress> localIpAddresses = _communicationStatus.LocalIPAddresses;

        if (!localIpAddresses.Contains(deviceIPAddress))
        {
            return (deviceIPAddress, localIpAddresses.FirstOrDefault(i => i.IsLocal()));
        }

        return (null, null);
    }


    /// <summary>
    /// Hands the sequence to _taskStatics.Run without awaiting it. Settings are overwritten first,
    /// then services are terminated, then a restart is requested. An exception at any step is
    /// logged, and the remaining steps are skipped.
    /// </summary>
    private void RestartAndReset()
    {
        _taskStatics.Run
        (
            async () =>
            {
                try
                {
                    await _settingsEditor.SetSettingsAsync(Guid.Empty, 0);
                    _logger.LogWarning("Terminating services.");
                    // The initialization service and the restarter are resolved from the provider
                    // here, at call time, rather than injected through the constructor.
                    await _serviceProvider.GetRequiredService<IInitializationService>().TerminateServicesAsync();
                    _logger.LogWarning("Restarting.");
                    await _serviceProvider.GetRequiredService<IApplicationRestarter>().RestartAsync();
                }
                catch (Exception exception)
                {
                    _logger.LogError(exception, "Unexpected error notifying of order change.");
                }
            }
        );
    }


    /// <summary>
    /// At most one message is built and added after the switch. Authorized clears server errors,
    /// RegistrationReset triggers the reset without adding an error, and unlisted statuses are
    /// ignored.
    /// </summary>
    private void ServerCommunication_AuthenticationStatusChanged(AuthenticationStatus status)
    {
        string? error = null;

        switch (status)
        {
            case AuthenticationStatus.AlreadyRegistered:
                error = Resources.DeviceAlreadyRegistered;
                _logger.LogCritical("Device already registered.");
                break;

            case AuthenticationStatus.Authorized:
                ClearErrors(ErrorType.Server);
                break;

            // An error is added only if authentication never succeeded or the last success is at
            // least MaxOfflineDays old. For example, 29.5 days adds nothing and 30.0 days adds the
            // overdue message. A communication error neither adds nor clears server entries in any
            // other case.
            case AuthenticationStatus.CommunicationError:
                if (_serverCommunication.LastAuthenticated == null)
                {
                    error = Resources.NeverAuthenticatedCommunication;
                    _logger.LogCritical("Server communication failed and never authenticated.");
                }
                else if ((DateTimeOffset.Now - _serverCommunication.LastAuthenticated.Value).TotalDays >= MaxOfflineDays)
                {
                    error = string.Format(Resources.AuthenticationOverdue, MaxOfflineDays);
                    _logger.LogCritical("Server communication failed and maximum last authentication age reached.");
                }

                break;

            case AuthenticationStatus.Failure:
                error = Resources.AuthenticationFailure;
                _logger.LogCritical("Server authentication failed.");
                break;

            case AuthenticationStatus.RegistrationReset:
                _logger.LogInformation("Restarting and resetting application due to registration reset.");
                RestartAndReset();
                break;
        }

        if (error != null)
        {
            AddError(ErrorType.Server, error);
        }
    }
    

    private void SettingsService_ValidationStatusChanged(SettingsValidationStatus status)
    {
        // Valid clears all settings errors. The two known failures each add a message, and other
        // statuses are ignored.
        if (status == SettingsValidationStatus.Valid)
        {
            ClearErrors(ErrorType.Settings);
            return;
        }

        if (status == SettingsValidationStatus.NoDayParts)
        {
            AddError(ErrorType.Settings, Resources.NoDayParts);
            return;
        }

        if (status == SettingsValidationStatus.DefaultWorkflowNotFound)
        {
            AddError(ErrorType.Settings, Resources.DefaultWorkflowNotFound);
            return;
        }
    }


    private void StateInitializer_StatusChanged(StateInitializationStatus status)
    {
        // Both failures use the same message but different types, LocalState for a load failure
        // and State for a synchronization failure. This class clears neither type.
        if (status is StateInitializationStatus.LoadFailure)
        {
            AddError(ErrorType.LocalState, Resources.StateInitializationFailure);
        }
        else if (status is StateInitializationStatus.SynchronizationStateFailure)
        {
            AddError(ErrorType.State, Resources.StateInitializationFailure);
        }
    }


    private void TimeZoneMonitor_StatusChanged(TimeZoneStatus status)
    {
        // Any status other than Mismatch clears time zone errors. The message compares the
        // device's current zone id with the site's configured zone.
        if (status == TimeZoneStatus.Mismatch)
        {
            string deviceTimeZone = _timeZoneProvider.GetCurrent().Id;
            string siteTimeZone = _siteInfoService.GetSiteInfo().TimeZone;
            string error = string.Format(Resources.TimeZoneMismatch, deviceTimeZone, siteTimeZone);
            AddError(ErrorType.TimeZone, error);
        }
        else
        {
            ClearErrors(ErrorType.TimeZone);
        }
    }


    /// <summary>
    /// The type decides which ClearErrors call removes the entry; the message is what Error shows.
    /// </summary>
    private record ErrorInfo(ErrorType Type, string Message);


    private readonly Communication.ICommunicationStatus _communicationStatus;
    private readonly IDeviceHostConfigProperties _deviceHostConfig;
    private readonly IDeviceService _deviceService;
    private readonly IDeviceHostMonitor _deviceHostMonitor;
    /// <summary>
    /// Stack of active errors; the last element is the visible one.
    /// </summary>
    private readonly List<ErrorInfo> _errors;
    private readonly ILogger _logger;
    private readonly IPeerService _peerService;
    private readonly PeerCommunicationSettings _peerCommunicationSettings;
    private readonly IServerCommunication _serverCommunication;
    private readonly IServiceProvider _serviceProvider;
    private readonly ISettingsService _settingsService;
    private readonly IStateInitializer _stateInitializer;
    private readonly ISettingsEditor _settingsEditor;
    private readonly ISiteInfoService _siteInfoService;
    private readonly ITaskStatics _taskStatics;
    private readonly ITimeZoneMonitor _timeZoneMonitor;
    private readonly ITimeZoneProvider _timeZoneProvider;
}
