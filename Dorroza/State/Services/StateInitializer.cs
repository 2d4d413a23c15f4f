/*
 * Brings up the state subsystem in a fixed order and relays its progress to listeners.
 * InitializeAsync attaches to loader, synchronization and upgrade events, initializes the offset
 * service, then the repository, then runs the state loader. Once loading returns, it detaches the
 * loader-step and synchronization handlers. Those internal events are translated into this class's
 * own events, each raised through a Raise method that hands handlers to ITaskStatics and logs
 * their exceptions. Monitors start at most once, on the first Success status when no upgrade is
 * required, and stop on an upgrade or on TerminateAsync.
 */
using Dorroza.Logging;
using Dorroza.State.Persistence;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Services.Initialization;
using Dorroza.State.Services.Monitoring;
using Dorroza.State.Services.Notifications;
using Dorroza.State.Services.Offset;
using Dorroza.State.Services.Synchronization;
using Dorroza.Testing;
using Dorroza.Threading.Tasks;
using Dorroza.Upgrade;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services;

internal class StateInitializer : IStateInitializer
{
    private readonly IEventConverter _eventConverter;
    private readonly ILogger _logger;
    private readonly INotificationDispatcher _notificationDispatcher;
    private readonly IOffsetServiceInternal _offsetService;
    private readonly IOrderTimingMonitor _orderTimingMonitor;
    private readonly IStateRepository _repository;
    private readonly ISettingsMonitor _settingsMonitor;
    private readonly IStateLoader _stateLoader;
    private readonly IStateMonitor _stateMonitor;
    private readonly ISynchronizationService _synchronization;
    private readonly ITaskStatics _taskStatics;
    private readonly ITesting _testing;
    private readonly IUpgradeService _upgradeService;

    public StateInitializer(
        IStateRepository repository,
        IStateLoader stateLoader,
        IOffsetServiceInternal offsetService,
        ISynchronizationService synchronization,
        IStateMonitor stateMonitor,
        ISettingsMonitor settingsMonitor,
        IOrderTimingMonitor orderTimingMonitor,
        IUpgradeService upgradeService,
        IEventConverter eventConverter,
        ITesting testing,
        INotificationDispatcher notificationDispatcher,
        ITaskStatics taskStatics,
        ILogger<StateInitializer> logger
    )
    {
        _eventConverter = eventConverter;
        _logger = logger;
        _notificationDispatcher = notificationDispatcher;
        _offsetService = offsetService;
        _orderTimingMonitor = orderTimingMonitor;
        _repository = repository;
        _settingsMonitor = settingsMonitor;
        _stateLoader = stateLoader;
        _stateMonitor = stateMonitor;
        _synchronization = synchronization;
        _taskStatics = taskStatics;
        _testing = testing;
        _upgradeService = upgradeService;

        // Assigns a static, so every instance that is built overwrites the converter that
        // EventJsonConverter uses across the whole process.
        EventJsonConverter.EventConverter = _eventConverter;
    }

    public event Action? InitializingDatabase;

    public event Action<StateLoaderStep>? LoaderStepChanged;

    public event Action<int, int, bool>? PullingEvents;

    public event Action<StateInitializationStatus>? StatusChanged;

    public event Action<SynchronizationStep, bool>? SynchronizationStepChanged;

    public async Task InitializeAsync(CancellationToken cancellationToken)
    {
        _notificationDispatcher.Initialize();
        // The upgrade handler is attached here and is not detached at the end of this method, so
        // an upgrade signalled at any later time still stops monitoring.
        _upgradeService.UpgradeRequired += UpgradeService_UpgradeRequired;

        // These loader and synchronization handlers are attached before anything runs, so no step
        // raised during LoadAsync is missed; they are detached after it returns.
        _stateLoader.EventsLoaded += StateLoader_EventsLoaded;
        _stateLoader.LoadingEvents += StateLoader_LoadingEvents;
        _stateLoader.StartingSynchronization += StateLoader_StartingSynchronization;
        _stateLoader.WaitingForLeader += StateLoader_WaitingForLeader;

        _synchronization.PullingEvents += Synchronization_PullingEvents;
        _synchronization.SynchronizationCompleted += Synchronization_SynchronizationCompleted;
        _synchronization.SynchronizationStarted += Synchronization_SynchronizationStarted;
        _synchronization.SynchronizationWaitingForLeader += Synchronization_WaitingForLeader;

        // The offset service comes first, then the database. InitializingDatabase is raised just
        // before the repository initializes, and loading starts only after both complete.
        await _offsetService.InitializeAsync(cancellationToken);

        RaiseInitializingDatabase();
        await _repository.InitializeAsync(cancellationToken);

        // StatusChanged is attached only now, after the repository is ready. Unlike the step
        // handlers it stays attached after loading, so later status changes from the loader keep
        // driving monitoring start and the StatusChanged event.
        _stateLoader.StatusChanged += StateLoader_StatusChanged;

        await _stateLoader.LoadAsync(cancellationToken);

        _stateLoader.EventsLoaded -= StateLoader_EventsLoaded;
        _stateLoader.LoadingEvents -= StateLoader_LoadingEvents;
        _stateLoader.StartingSynchronization -= StateLoader_StartingSynchronization;
        _stateLoader.WaitingForLeader -= StateLoader_WaitingForLeader;

        _synchronization.PullingEvents -= Synchronization_PullingEvents;
        _synchronization.SynchronizationCompleted -= Synchronization_SynchronizationCompleted;
        _synchronization.SynchronizationStarted -= Synchronization_SynchronizationStarted;
        _synchronization.SynchronizationWaitingForLeader -= Synchronization_WaitingForLeader;
    }

    public async Task TerminateAsync()
    {
        _logger.LogInformation("Terminating state services.");

        StopMonitoring();

        // Monitoring stops first, then synchronization with a token that cannot cancel, so that
        // stop runs to completion before the repository is terminated.
        await _synchronization.StopAsync(CancellationToken.None);

        await _repository.TerminateAsync();

        _logger.LogInformation("State services terminated.");
    }

    /// <summary>
    /// Copies the delegate to a local so the null check and the invocation see the same subscriber
    /// list even if handlers are added or removed meanwhile. The call is handed to
    /// _taskStatics.Run, and any handler exception is logged and reported rather than rethrown into
    /// the loader or synchronization code; the other Raise methods follow the same pattern.
    /// </summary>
    private void RaiseInitializingDatabase()
    {
        var handler = InitializingDatabase;

        if (handler is not null)
        {
            _taskStatics.Run(() =>
            {
                try
                {
                    handler.Invoke();
                }
                catch (Exception exception)
                {
                    _logger.LogAndReportError(exception, "Error invoking InitializingDatabase event handler.");
                }
            });
        }
    }

    private void RaiseLoaderStepChanged(StateLoaderStep step)
    {
        var handler = LoaderStepChanged;

        if (handler is not null)
        {
            _taskStatics.Run(() =>
            {
                try
                {
                    handler.Invoke(step);
                }
                catch (Exception exception)
                {
                    _logger.LogAndReportError(exception, "Error invoking LoaderStepChanged event handler.");
                }
            });
        }
    }

    private void RaisePullingEvents(int pulled, int total, bool isFromServer)
    {
        var handler = PullingEvents;

        if (handler is not null)
        {
            _taskStatics.Run(() =>
            {
                try
                {
                    handler.Invoke(pulled, total, isFromServer);
                }
                catch (Exception exception)
                {
                    _logger.LogAndReportError(exception, "Error invoking PullingEvents event handler.");
                }
            });
        }
    }

    private void RaiseStatusChanged(StateInitializationStatus status)
    {
        var handler = StatusChanged;

        if (handler is not null)
        {
            _taskStatics.Run(() =>
            {
                try
                {
                    handler.Invoke(status);
                }
                catch (Exception exception)
                {
                    _logger.LogAndReportError(exception, "Error invoking state initialization status changed event handler.");
                }
            });
        }
    }

    private void RaiseSynchronizationStepChanged(SynchronizationStep step, bool isLeader)
    {
        var handler = SynchronizationStepChanged;

        if (handler is not null)
        {
            _taskStatics.Run(() =>
            {
                try
                {
                    handler.Invoke(step, isLeader);
                }
                catch (Exception exception)
                {
                    _logger.LogAndReportError(exception, "Error invoking SynchronizationStepChanged event handler.");
                }
            });
        }
    }

    /// <summary>
    /// Set once by the first qualifying Success status and never cleared here, so after
    /// StopMonitoring a later Success does not start the monitors again.
    /// </summary>
    private bool _monitoringStarted;

    /// <summary>
    /// The state monitor is skipped when running under test; StopMonitoring applies the same check,
    /// so start and stop stay paired.
    /// </summary>
    private void StartMonitoring()
    {
        _logger.LogDebug("Starting state monitoring.");

        _orderTimingMonitor.Start();
        _settingsMonitor.Start();

        if (!_testing.IsTesting)
        {
            _stateMonitor.Start();
        }
    }

    private void StateLoader_EventsLoaded()
    {
        RaiseLoaderStepChanged(StateLoaderStep.EventsLoaded);
    }

    private void StateLoader_LoadingEvents()
    {
        RaiseLoaderStepChanged(StateLoaderStep.LoadingEvents);
    }

    private void StateLoader_StartingSynchronization()
    {
        RaiseLoaderStepChanged(StateLoaderStep.StartingSynchronization);
    }

    private void StateLoader_StatusChanged(StateInitializationStatus status)
    {
        // Monitoring starts only for Success, only when no upgrade is pending, and only once. For
        // example, a failure status followed by Success starts it on the Success, and a repeated
        // Success does nothing. The status is forwarded to listeners in every case.
        if (status == StateInitializationStatus.Success && !_upgradeService.IsUpgradeRequired && !_monitoringStarted)
        {
            _monitoringStarted = true;
            StartMonitoring();
        }

        RaiseStatusChanged(status);
    }

    private void StateLoader_WaitingForLeader()
    {
        RaiseLoaderStepChanged(StateLoaderStep.WaitingForLeader);
    }

    /// <summary>
    /// Does nothing unless monitoring was started, and stops the monitors in the reverse of the
    /// order StartMonitoring used.
    /// </summary>
    private void StopMonitoring()
    {
        if (_monitoringStarted)
        {
            _logger.LogDebug("Stopping state monitoring.");

            if (!_testing.IsTesting)
            {
                _stateMonitor.Stop();
            }

            _settingsMonitor.Stop();
            _orderTimingMonitor.Stop();
        }
    }

    private void Synchronization_PullingEvents(int pulled, int total, bool isFromServer)
    {
        RaisePullingEvents(pulled, total, isFromServer);
    }

    private void Synchronization_SynchronizationCompleted()
    {
        RaiseSynchronizationStepChanged(SynchronizationStep.Complete, false);
    }

    private void Synchronization_SynchronizationStarted(bool isLeader)
    {
        // A leader synchronizes with the server and a follower with the leader; completion and
        // waiting always pass false as the leader flag.
        var step = isLeader ? SynchronizationStep.SynchronizingWithServer : SynchronizationStep.SynchronizingWithLeader;
        RaiseSynchronizationStepChanged(step, isLeader);
    }

    private void Synchronization_WaitingForLeader()
    {
        RaiseSynchronizationStepChanged(SynchronizationStep.WaitingForLeader, false);
    }

    /// <summary>
    /// Stops the monitors if they were running; the status handler also declines to start them
    /// while IsUpgradeRequired is true.
    /// </summary>
    private void UpgradeService_UpgradeRequired()
    {
        StopMonitoring();
    }
}
