/*
 * Starts the application's services in a fixed sequence of phases reported to a progress
 * coordinator, and stops them in a separate sequence on termination. The public
 * InitializeServicesAsync creates the cancellation source that CancelInitialization acts on and
 * runs the private overload. It turns any unexpected exception into a general error and a false
 * result, and it marks initialization as finished whatever the outcome. Several steps wait on a
 * service's status event through a TaskCompletionSource that is subscribed before the service is
 * started, so a status raised during start-up is not missed. These waits cover server
 * authentication, settings validation, peer discovery and hosting, device host validity and state
 * initialization. An invalid device configuration or a failed peer service parks the sequence
 * until cancellation, and cancellation ends the attempt with false.
 */
using Dorroza.Application.Status;
using Dorroza.Communication;
using Dorroza.Communication.Api;
using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Discovery;
using Dorroza.Communication.Peer.Hosting;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Server;
using Dorroza.Device.Services;
using Dorroza.Devices;
using Dorroza.Historical;
using Dorroza.Integrations;
using Dorroza.Logging;
using Dorroza.Messaging;
using Dorroza.Application.Monitoring;
using Dorroza.Ordering;
using Dorroza.Printing;
using Dorroza.Device.Services.Refresh;
using Dorroza.Application.Restart;
using Dorroza.SiteInfo;
using Dorroza.Diagnostic;
using Dorroza.Application.Initialization.Progress;
using Dorroza.Settings;
using Dorroza.State.Services;
using Dorroza.Persistence.System;
using Dorroza.Upgrade;
using Dorroza.User.Monitoring;
using Dorroza.Prediction;
using Dorroza.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Dorroza.Application.Initialization;

/// <summary>
/// Holds no state of its own beyond the cancellation source and the finished flag; every other
/// field is a service it starts or stops.
/// </summary>
internal class InitializationService : IInitializationService
{
  private readonly IApiCommunication _apiCommunication;
  private readonly IApplicationRestarterHandler _applicationRestarterHandler;
  private readonly IApplicationService _applicationService;
  /// <summary>
  /// Exists only while an InitializeServicesAsync call is running; it is null before the first call
  /// and after each call ends.
  /// </summary>
  private CancellationTokenSource? _canceler;
  private readonly ICommunicationStatusMonitor _communicationStatusMonitor;
  private readonly IInitializationProgressCoordinator _coordinator;
  private readonly IDeviceHostConfigProperties _deviceHostConfig;
  private readonly IDeviceHostMonitor _deviceHostMonitor;
  private readonly IDeviceService _deviceService;
  private readonly IDiagnosticService _diagnosticService;
  private readonly IApplicationErrorServiceInternal _errorService;
  private readonly IHistoricalDataService _historicalDataService;
  /// <summary>
  /// Becomes true once the first initialization attempt ends, whether it succeeded, failed or was
  /// canceled, so IsInitializing does not tell success from failure.
  /// </summary>
  private bool _initialized;
  private readonly ILogger _logger;
  private readonly IMessagingService _messagingService;
  private readonly IOrderFailureMonitor _orderFailureMonitor;
  private readonly IOrderingService _orderingService;
  private readonly IPeerCommunication _peerCommunication;
  private readonly IPeerService _peerService;
  private readonly IPredictionService _predictionService;
  private readonly IPrintingService _printingService;
  private readonly IRefreshMonitor _refreshMonitor;
  private readonly IServerCommunication _serverCommunication;
  private readonly ISettingsService _settingsService;
  private readonly ISiteInfoService _siteInfoService;
  private readonly IStateInitializer _stateInitializer;
  private readonly ISystemMonitor _systemMonitor;
  private readonly ISystemRepository _systemRepository;
  private readonly ITimeZoneMonitor _timeZoneMonitor;
  private readonly IUpgradeService _upgradeService;

  public InitializationService(IApplicationErrorServiceInternal errorService,
    ICommunicationStatusMonitor communicationStatusMonitor,
    IDeviceHostConfigProperties deviceHostConfig,
    IServerCommunication serverCommunication,
    IDeviceService deviceService,
    ISettingsService settingsService,
    IStateInitializer stateInitializer,
    IPeerCommunication peerCommunication,
    IPeerService peerService,
    IDeviceHostMonitor deviceHostMonitor,
    IApiCommunication apiCommunication,
    IPrintingService printingService,
    IRefreshMonitor refreshMonitor,
    IInitializationProgressCoordinator coordinator,
    ISiteInfoService siteInfoService,
    ITimeZoneMonitor timeZoneMonitor,
    IApplicationService applicationService,
    IOrderingService orderingService,
    IHistoricalDataService historicalDataService,
    IOrderFailureMonitor orderFailureMonitor,
    IPredictionService predictionService,
    IUpgradeService upgradeService,
    IMessagingService messagingService,
    IDiagnosticService diagnosticService,
    ISystemRepository systemRepository,
    ISystemMonitor systemMonitor,
    IApplicationRestarterHandler applicationRestarterHandler,
    ILogger<InitializationService> logger)
  {
    _apiCommunication = apiCommunication;
    _applicationRestarterHandler = applicationRestarterHandler;
    _applicationService = applicationService;
    _communicationStatusMonitor = communicationStatusMonitor;
    _coordinator = coordinator;
    _deviceHostConfig = deviceHostConfig;
    _deviceHostMonitor = deviceHostMonitor;
    _deviceService = deviceService;
    _diagnosticService = diagnosticService;
    _errorService = errorService;
    _historicalDataService = historicalDataService;
    _logger = logger;
    _messagingService = messagingService;
    _orderFailureMonitor = orderFailureMonitor;
    _orderingService = orderingService;
    _peerCommunication = peerCommunication;
    _peerService = peerService;
    _predictionService = predictionService;
    _printingService = printingService;
    _refreshMonitor = refreshMonitor;
    _serverCommunication = serverCommunication;
    _settingsService = settingsService;
    _siteInfoService = siteInfoService;
    _stateInitializer = stateInitializer;
    _systemMonitor = systemMonitor;
    _systemRepository = systemRepository;
    _timeZoneMonitor = timeZoneMonitor;
    _upgradeService = upgradeService;
  }

  /// <inheritdoc />
  public bool IsInitializing => !_initialized;

  /// <inheritdoc />
  public void CancelInitialization()
  {
    _logger.LogDebug("Canceling application initialization.");
    // The null-conditional call makes a cancel outside a running initialization do nothing.
    _canceler?.Cancel();
  }

  /// <inheritdoc />
  public async Task<bool> InitializeServicesAsync()
  {
    _logger.LogDebug("Initializing services.");
    _canceler = new CancellationTokenSource();
    bool result;
    try
    {
      // Cancellation does not reach this catch, because the private overload turns
      // OperationCanceledException into a false result.
      result = await InitializeServicesAsync(_canceler.Token);
    }
    catch (Exception exception)
    {
      _logger.LogAndReportCritical(exception, "Unexpected exception initializing application.");
      _errorService.AddError(ErrorType.General, Resources.InitializationException);
      result = false;
    }

    // Set on every path, including the exception path, so callers polling IsInitializing stop
    // waiting after a failure too.
    _initialized = true;
    _canceler.Dispose();
    // Nulled after disposal so a later CancelInitialization cannot touch a disposed source.
    _canceler = null;
    return result;
  }

  /// <inheritdoc />
  public async Task TerminateServicesAsync()
  {
    // Each stop runs in sequence, and each asynchronous termination is awaited before the next
    // service is stopped; the API and ordering entry points go first, and error, diagnostic,
    // restart and system monitoring go last.
    _logger.LogDebug("Terminating ApiCommunication");
    _apiCommunication.Terminate();
    _logger.LogDebug("Terminating OrderingService");
    await _orderingService.TerminateAsync();
    _logger.LogDebug("Terminating PeerCommunication");
    _peerCommunication.Terminate();
    _logger.LogDebug("Terminating ServerCommunication");
    _serverCommunication.Terminate();
    _logger.LogDebug("Terminating RefreshMonitor");
    _refreshMonitor.Stop();
    _logger.LogDebug("Terminating HistoricalDataService");
    _historicalDataService.Stop();
    _logger.LogDebug("Terminating UpgradeService");
    _upgradeService.Terminate();
    _logger.LogDebug("Terminating StateInitializer");
    await _stateInitializer.TerminateAsync();
    _logger.LogDebug("Terminating MessagingService");
    await _messagingService.TerminateAsync();
    _logger.LogDebug("Terminating PrintingService");
    await _printingService.TerminateAsync();
    _logger.LogDebug("Terminating ApplicationService");
    await _applicationService.TerminateAsync();
    _logger.LogDebug("Terminating OrderFailureMonitor");
    _orderFailureMonitor.Terminate();
    _logger.LogDebug("Terminating PredictionService");
    await _predictionService.TerminateAsync();
    _logger.LogDebug("Terminating TimeZoneMonitor");
    _timeZoneMonitor.Stop();
    _logger.LogDebug("Terminating DeviceHostMonitor");
    _deviceHostMonitor.Stop();
    _logger.LogDebug("Terminating SettingsService");
    _settingsService.Terminate();
    _logger.LogDebug("Terminating DeviceService");
    _deviceService.Terminate();
    _logger.LogDebug("Terminating CommunicationStatusMonitor");
    _communicationStatusMonitor.Terminate();
    _logger.LogDebug("Terminating ErrorService");
    _errorService.Stop();
    _logger.LogDebug("Terminating DiagnosticService");
    await _diagnosticService.StopAsync();
    _logger.LogDebug("Terminating ApplicationRestarterHandler");
    _applicationRestarterHandler.Terminate();
    _systemMonitor.Stop();
    _logger.LogDebug("All services have been terminated successfully");
  }

  /// <summary>
  /// Ends normally only when discovery and hosting both report ready. A failure status from either
  /// sets criticalFailure and completes both waits, and the method then blocks until initialization
  /// is canceled.
  /// </summary>
  private async Task InitializePeerCommunicationAsync(CancellationToken cancellationToken)
  {
    // RunContinuationsAsynchronously keeps the awaiting initialization code from resuming on the
    // thread that raised the peer status event.
    var discoveryCompletionSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
    var hostingCompletionSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

    var discoveryDone = false;
    var hostingDone = false;
    // These locals are shared by both handlers and by the progress callback, so each side can see
    // whether the other has already finished.
    var criticalFailure = false;
    // Discovery counts as ready once it is running, or disabled when no other device needs to be
    // discovered. Whichever of the
    // two handlers fires second reports 99 and the first reports 50, so the bar never reaches 100
    // before the phase ends.
    void OnDiscoveryStatusChanged(DiscoveryStatus status)
    {
      // The IsCompleted check ignores a repeated Running or Disabled event, which would otherwise
      // make SetResult throw. It also ignores such an event after a failure has already completed
      // the source.
      if (status is DiscoveryStatus.Running or DiscoveryStatus.Disabled
        && discoveryCompletionSource.Task.IsCompleted == false)
      {
        discoveryDone = true;
        discoveryCompletionSource.SetResult(true);
        _coordinator.ReportPhaseProgress(hostingDone ? 99 : 50);
      }
      else if (status is DiscoveryStatus.ListenPortFailure or DiscoveryStatus.Stopped)
      {
        criticalFailure = true;
        // TrySetResult is used because either source may already be complete. Completing both lets
        // the WhenAll inside WaitForPeerServicesAsync finish, and criticalFailure, not the false
        // value, decides what happens next.
        discoveryCompletionSource.TrySetResult(false);
        hostingCompletionSource.TrySetResult(false);
      }
    }

    void OnHostingStatusChanged(HostingStatus status)
    {
      // Hosting has no Disabled case; only Running counts as ready.
      if (status is HostingStatus.Running && hostingCompletionSource.Task.IsCompleted == false)
      {
        hostingDone = true;
        hostingCompletionSource.SetResult(true);
        _coordinator.ReportPhaseProgress(discoveryDone ? 99 : 50);
      }
      else if (status is HostingStatus.PortInUse or HostingStatus.AddressMismatch or HostingStatus.Stopped)
      {
        criticalFailure = true;
        discoveryCompletionSource.TrySetResult(false);
        hostingCompletionSource.TrySetResult(false);
      }
    }

    _peerService.DiscoveryStatusChanged += OnDiscoveryStatusChanged;
    _peerService.HostingStatusChanged += OnHostingStatusChanged;

    // Started only after both handlers are attached, so a status raised during Initialize is not
    // lost.
    _peerCommunication.Initialize();

    // The callback is evaluated on each one-second tick to choose the base progress shown while
    // waiting.
    await WaitForPeerServicesAsync(
      discoveryCompletionSource.Task,
      hostingCompletionSource.Task,
      () => discoveryDone || hostingDone,
      cancellationToken);

    // Detached so later peer status changes no longer touch this method's completion sources or
    // the progress bar.
    _peerService.DiscoveryStatusChanged -= OnDiscoveryStatusChanged;
    _peerService.HostingStatusChanged -= OnHostingStatusChanged;

    // if the peer discovery or hosting service failed to initialize then we must wait
    // here until initialization is canceled
    if (criticalFailure) await Task.Delay(-1, cancellationToken);
  }

  /// <summary>
  /// Waits until authentication reaches an outcome. Failure and CommunicationError also complete
  /// the wait, so initialization goes on without a successful login, and any other status keeps it
  /// waiting.
  /// </summary>
  private async Task InitializeServerCommunicationAsync(CancellationToken cancellationToken)
  {
    var completionSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

    // subscribe to the authentication status changed event to block the initialize process
    // until we have successfully logged in or a login error has occurred
    void OnAuthenticationStatusChanged(AuthenticationStatus status)
    {
      if (status is AuthenticationStatus.Authorized or AuthenticationStatus.Failure or AuthenticationStatus.CommunicationError)
        completionSource.TrySetResult(true);
    }

    _serverCommunication.AuthenticationStatusChanged += OnAuthenticationStatusChanged;

    _serverCommunication.Initialize();

    // On cancellation WaitAsync throws OperationCanceledException, which the private
    // InitializeServicesAsync turns into a false result.
    await completionSource.Task.WaitAsync(cancellationToken);

    _serverCommunication.AuthenticationStatusChanged -= OnAuthenticationStatusChanged;
  }

  /// <summary>
  /// Returns true when every phase completes and false on cancellation or state failure. Any other
  /// exception propagates to the public wrapper.
  /// </summary>
  private async Task<bool> InitializeServicesAsync(CancellationToken cancellationToken)
  {
    // Started before the try and before any phase, so the configuration checks below can already
    // add errors.
    _errorService.Start();
    _systemMonitor.Start();

    _coordinator.BeginPhase(InitializationPhase.Startup);
    _communicationStatusMonitor.Initialize();

    try
    {
      await _siteInfoService.InitializeAsync(cancellationToken);

      // Blocks until cancellation when the device configuration is invalid.
      await WaitForDeviceHostConfigurationAsync(cancellationToken);

      _coordinator.BeginPhase(InitializationPhase.ServerCommunication);
      await InitializeServerCommunicationAsync(cancellationToken);

      _coordinator.BeginPhase(InitializationPhase.CoreServices);
      await _diagnosticService.StartAsync(cancellationToken);
      _applicationRestarterHandler.Initialize(cancellationToken);
      _upgradeService.Initialize();
      await _deviceService.InitializeAsync(cancellationToken);
      // The refresh monitor is started before settings load.
      _refreshMonitor.Start();

      _coordinator.BeginPhase(InitializationPhase.Settings);
      await InitializeSettingsAsync(cancellationToken);

      _coordinator.BeginPhase(InitializationPhase.PeerCommunication);
      await InitializePeerCommunicationAsync(cancellationToken);
      // Started after peer communication and before WaitForValidDeviceHostAsync, which reads this
      // monitor's status and events.
      _deviceHostMonitor.Start();

      // if the device host (the device acting as the server/hosting) does not have valid
      // data then wait until it does
      await WaitForValidDeviceHostAsync(cancellationToken);

      _timeZoneMonitor.Start();

      _coordinator.BeginPhase(InitializationPhase.State);
      // On failure the state initializer is terminated here, and the coordinator is never told the
      // run is complete.
      if (!await InitializeStateAsync(cancellationToken))
      {
        _logger.LogCritical("Aborting application due to state initialization failure.");
        await _stateInitializer.TerminateAsync();
        return false;
      }

      _coordinator.BeginPhase(InitializationPhase.FinalServices);
      await _predictionService.InitializeAsync(cancellationToken);
      // The eight final steps are spaced at one eighth of the phase each, truncated to whole
      // numbers: 12.5 becomes 12, 37.5 becomes 37 and 87.5 becomes 87. Complete replaces a final
      // 100.
      _coordinator.ReportPhaseProgress(12);
      _historicalDataService.Start();
      _coordinator.ReportPhaseProgress(25);
      await _printingService.InitializeAsync(cancellationToken);
      _coordinator.ReportPhaseProgress(37);
      _orderFailureMonitor.Initialize();
      _coordinator.ReportPhaseProgress(50);
      await _orderingService.InitializeAsync(cancellationToken);
      _coordinator.ReportPhaseProgress(62);
      await _applicationService.InitializeAsync(cancellationToken);
      _coordinator.ReportPhaseProgress(75);
      _apiCommunication.Initialize();
      _coordinator.ReportPhaseProgress(87);
      await _messagingService.InitializeAsync(cancellationToken);
      _coordinator.Complete();

      _logger.LogDebug("Service initialization complete.");
      return true;
    }
    catch (OperationCanceledException)
    {
      // Any awaited step that observes the token ends up here, and services started earlier are
      // left running.
      return false;
    }
  }

  /// <summary>
  /// Returns once settings validation reports any status, valid or not.
  /// </summary>
  private async Task InitializeSettingsAsync(CancellationToken cancellationToken)
  {
    var completionSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
    void OnSettingsValidationStatusChanged(SettingsValidationStatus status)
    {
      // complete once settings validation reports its first status; an invalid one stays shown as
      // an error until a settings refresh, which needs a leader, corrects it
      completionSource.TrySetResult(true);
    }

    // Subscribed before InitializeAsync and LoadSettingsAsync, so a status raised during either
    // call has already completed the source when it is awaited.
    _settingsService.ValidationStatusChanged += OnSettingsValidationStatusChanged;
    await _settingsService.InitializeAsync(cancellationToken);
    await _settingsService.LoadSettingsAsync(cancellationToken);
    await completionSource.Task.WaitAsync(cancellationToken);
    _settingsService.ValidationStatusChanged -= OnSettingsValidationStatusChanged;
  }

  /// <summary>
  /// Returns true on Success and false on any status other than SynchronizationGeneralFailure.
  /// Cancellation throws instead of returning.
  /// </summary>
  private async Task<bool> InitializeStateAsync(CancellationToken cancellationToken)
  {
    var completionSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

    void OnStatusChanged(StateInitializationStatus status)
    {
      switch (status)
      {
        // SynchronizationGeneralFailure is an interim status (the leader's offset may not be known
        // yet) and keeps waiting. Any status not listed counts as failure.
        case StateInitializationStatus.Success:
          completionSource.TrySetResult(true);
          break;
        case StateInitializationStatus.SynchronizationGeneralFailure:
          break;
        default:
          completionSource.TrySetResult(false);
          break;
      }
    }

    // Attached before InitializeAsync so a status raised while it runs is caught.
    _stateInitializer.StatusChanged += OnStatusChanged;

    try
    {
      await _stateInitializer.InitializeAsync(cancellationToken);
      // A status reported during InitializeAsync has already completed the source, so this await
      // returns at once.
      return await completionSource.Task.WaitAsync(cancellationToken);
    }
    finally
    {
      // The finally block detaches the handler on cancellation as well as on a normal return.
      _stateInitializer.StatusChanged -= OnStatusChanged;
    }
  }

  /// <summary>
  /// Runs a one-second timer against the combined completion of both peer tasks and reports waiting
  /// progress on each tick. For example, with discovery ready and hosting not, the third tick
  /// reports 50 with the waiting text and "(3s)".
  /// </summary>
  private async Task WaitForPeerServicesAsync(Task discoveryTask, Task hostingTask,
    Func<bool> hasPartialProgress, CancellationToken cancellationToken)
  {
    var timer = new PeriodicTimer(TimeSpan.FromSeconds(1));
    Task allDone;
    try
    {
      // Completes only when both tasks complete. Each peer failure completes both tasks, so a
      // failure also ends the wait.
      allDone = Task.WhenAll(discoveryTask, hostingTask);
      var elapsed = 0;
      while (true)
      {
        // Converted with AsTask so it can race the peer tasks in Task.WhenAny; it throws once the
        // token is canceled.
        var tick = timer.WaitForNextTickAsync(cancellationToken).AsTask();
        if (await Task.WhenAny(allDone, tick) == allDone)
        {
          // Awaited so that any fault in the peer tasks is observed rather than dropped.
          await allDone;
          break;
        }

        // consume the tick to prevent unobserved task exception from leaking
        await tick;

        // Counts whole seconds spent waiting, assuming one tick per second.
        elapsed++;
        var baseProgress = hasPartialProgress() ? 50 : 0;
        // Each tick overwrites the 50 or 99 a status handler may have reported, so the bar shows 0
        // or 50 while waiting.
        _coordinator.ReportPhaseProgress(baseProgress, $"{Resources.WaitingForPeers} ({elapsed}s)");
      }
    }
    finally
    {
      timer?.Dispose();
    }
  }

  /// <summary>
  /// Checks, in order, that a site is set, that the device number is not zero and that the site
  /// matches the stored registration. Only the first failing check adds an error. A missing
  /// registration passes the last check.
  /// </summary>
  private async Task WaitForDeviceHostConfigurationAsync(CancellationToken cancellationToken)
  {
    var valid = true;
    if (_deviceHostConfig.Site == Guid.Empty)
    {
      _logger.LogCritical("Site ID not set in appsettings.json file.");
      _errorService.AddError(ErrorType.DeviceNotConfigured, Resources.DeviceNotConfigured);
      valid = false;
    }
    else if (_deviceHostConfig.Number == 0)
    {
      _logger.LogCritical("Device number not set in appsettings.json file.");
      _errorService.AddError(ErrorType.DeviceNotConfigured, Resources.DeviceNotConfigured);
      valid = false;
    }
    else
    {
      // Read only when both configured values are present.
      var registration = await _systemRepository.GetRegistrationAsync(cancellationToken);
      if (registration is not null && _deviceHostConfig.Site != registration.Site)
      {
        _logger.LogCritical("Site ID in appsettings.json file does not match registration.");
        _errorService.AddError(ErrorType.SiteMismatch, Resources.SiteMismatchError);
        valid = false;
      }
    }

    // if the device host is not configured correctly we'll never be able to function
    if (!valid) await Task.Delay(-1, cancellationToken);
  }

  /// <summary>
  /// Returns at once if the device host monitor already reports Valid; otherwise it waits for a
  /// Valid event or for cancellation.
  /// </summary>
  private async Task WaitForValidDeviceHostAsync(CancellationToken cancellationToken)
  {
    var completionSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
    void OnStatusChanged(DeviceHostStatus status)
    {
      // Any status other than Valid is ignored and the wait goes on.
      if (status is DeviceHostStatus.Valid)
        completionSource.SetResult(true);
    }

    // Subscribed before Status is read, so a change to Valid between the read and the subscription
    // still completes the wait.
    _deviceHostMonitor.StatusChanged += OnStatusChanged;

    // if the status is already valid there's no need to wait for another event
    if (_deviceHostMonitor.Status != DeviceHostStatus.Valid)
      await completionSource.Task.WaitAsync(cancellationToken);

    // Reached only if the wait was skipped or completed; cancellation throws before this line.
    _deviceHostMonitor.StatusChanged -= OnStatusChanged;
  }
}
