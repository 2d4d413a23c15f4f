/*
 * Starts and stops API listening and request routing so they run only while the host device's
 * settings enable the API and at least one application has service permissions. Initialize must
 * run first: it prepares the router, subscribes to application and settings changes, and applies
 * the current settings. Every change funnels into EvaluateRunning, which uses the _running flag so
 * that Start and Stop are called only on transitions. FixLocalHostOnlyListening restarts listening
 * only after the fixer reports success, and Terminate stops with the terminating flag.
 */
using Dorroza.Devices;
using Dorroza.Integrations;
using Microsoft.Extensions.Logging;
namespace Dorroza.Communication.Api;

using Device = Dorroza.Application.IDeviceHostConfigProperties;

internal class ApiCommunication : IApiCommunication
{
    // Constructors

    public ApiCommunication(Listening.IListener listener, Routing.IRouter router,
        ILocalHostOnlyListeningFixer localHostOnlyFixer, IDeviceSettingsProvider settingsProvider,
        IApplicationService applicationService, Device deviceHost, ILogger<ApiCommunication> logger)
    {
        _applicationService = applicationService;
        // Only the host device's number is kept, and settings notifications for any other device
        // number are ignored.
        _device = deviceHost.Number;
        _listener = listener;
        _localHostOnlyFixer = localHostOnlyFixer;
        _logger = logger;
        _router = router;
        _settingsProvider = settingsProvider;
    }

    // Properties

    public ListeningStatus ListeningStatus { get { return _listener.Status; } }

    // Events

    public event Action<ListeningStatus> ListeningStatusChanged
    {
        // Subscriptions are forwarded to the listener's own event, so this class never raises it.
        add { _listener.StatusChanged += value; }
        remove { _listener.StatusChanged -= value; }
    }

    // Methods

    public async Task<bool> FixLocalHostOnlyListening()
    {
        // The fixer returns false unless the listener is in LocalHostOnly status on Windows, and
        // in that case nothing is restarted.
        if (!await _localHostOnlyFixer.FixAsync())
            return false;
        Stop();
        Start();
        return true;
    }

    public void Initialize()
    {
        _router.Initialize();
        // Handlers are attached before the settings are read. If no settings exist, _isEnabled
        // stays false and nothing starts until a settings change arrives.
        _applicationService.ApplicationsChanged += ApplicationService_ApplicationsChanged;
        _settingsProvider.SettingsChanged += SettingsProvider_SettingsChanged;
        var settings = _settingsProvider.GetSettings(_device);
        if (settings != null)
            Apply(settings);
    }

    public void Terminate()
    {
        if (_isEnabled) Stop(true);
    }

    // Helpers

    private void ApplicationService_ApplicationsChanged()
    {
        EvaluateRunning();
    }

    private void SettingsProvider_SettingsChanged(int device)
    {
        if (device != _device) return;
        var settings = _settingsProvider.GetSettings(_device);
        // Only a change in the enabled flag or the port triggers work. For example, a port change
        // from 5000 to 5001 while enabled stops listening, Apply stores 5001, and EvaluateRunning
        // starts again on 5001 because _running is now false.
        if (_isEnabled != settings!.ApiEnabled || settings.ApiPort != _port)
        {
            _logger.LogInformation("API settings changed.");
            if (_isEnabled) Stop();
            Apply(settings);
        }
    }

    private void Apply(DeviceSettings settings)
    {
        _isEnabled = settings.ApiEnabled;
        _port = settings.ApiPort;
        EvaluateRunning();
    }

    private void EvaluateRunning()
    {
        // A null ServicePermissions counts as none, because null?.Length > 0 is false.
        if (_isEnabled && _applicationService.GetApplications().Any(i => i.ServicePermissions?.Length > 0))
            { if (!_running) Start(); }
        else if (_running) Stop();
    }

    private void Start()
    {
        _running = true;
        // _port must already hold a value; it is set only through Apply.
        _listener.Start(_port!.Value);
        _router.Start();
        _logger.LogInformation("Listening for API traffic on port {Port}.", _port);
    }

    private void Stop(bool terminating = false)
    {
        _running = false;
        _logger.LogInformation("Stopping API listening.");
        _listener.Stop(terminating);
        _router.Stop();
    }

    // Fields

    private readonly IApplicationService _applicationService;
    private readonly int _device;
    private bool _isEnabled;
    private readonly Listening.IListener _listener;
    private readonly ILocalHostOnlyListeningFixer _localHostOnlyFixer;
    private readonly ILogger _logger;
    private int? _port;
    private readonly Routing.IRouter _router;
    private bool _running;
    private readonly IDeviceSettingsProvider _settingsProvider;
}
