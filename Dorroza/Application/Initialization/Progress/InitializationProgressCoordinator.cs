namespace Dorroza.Application.Initialization.Progress;

/// <summary>
/// Turns the phases of initialization into overall progress: each phase covers its weight of the
/// whole, and progress within a phase fills that share. Every change is published through the
/// initialization status service.
/// </summary>
internal class InitializationProgressCoordinator : IInitializationProgressCoordinator
{
    private static readonly InitializationPhaseDefinition[] _definitions =
    [
        new(InitializationPhase.Startup, 5, Resources.PhaseStartup, Resources.Initializing, true),
        new(InitializationPhase.ServerCommunication, 10, Resources.PhaseServer, Resources.InitializingCommunicationLayer, true),
        new(InitializationPhase.CoreServices, 10, Resources.PhaseCore, Resources.InitializingCoreServices, true),
        new(InitializationPhase.Settings, 10, Resources.PhaseSettings, Resources.InitializingSettings, true),
        new(InitializationPhase.PeerCommunication, 15, Resources.PhasePeers, Resources.EstablishingPeerCommunication, false),
        new(InitializationPhase.State, 40, Resources.PhaseState, Resources.InitializingState, false),
        new(InitializationPhase.FinalServices, 10, Resources.PhaseFinal, Resources.InitializingFinalServices, false),
    ];

    private InitializationPhaseDefinition? _current;
    private readonly Lock _lock = new();
    private readonly ILogger _logger;
    private readonly IInitializationStatusServiceInternal _statusService;

    public InitializationProgressCoordinator(
        IInitializationStatusServiceInternal statusService,
        StateInitializationProgressCoordinator stateCoordinator,
        ILogger<InitializationProgressCoordinator> logger)
    {
        _logger = logger;
        _statusService = statusService;
        // State loading reports its own steps; they count only while the state phase runs.
        stateCoordinator.ProgressChanged += (percent, message) =>
        {
            if (_current?.Phase == InitializationPhase.State)
                ReportPhaseProgress(percent, message);
        };
    }

    public void BeginPhase(InitializationPhase phase)
    {
        using (_lock.EnterScope())
        {
            _current = _definitions.First(i => i.Phase == phase);
            _logger.LogDebug("Beginning initialization phase {Phase}.", _current.DisplayName);
            Publish(0, null, false);
        }
    }

    public void Complete()
    {
        using (_lock.EnterScope())
        {
            _current = null;
            _statusService.SetStatus(new InitializationStatus(100, Resources.InitializationComplete, true));
        }
    }

    public void ReportPhaseProgress(int percent, string? message = null)
    {
        using (_lock.EnterScope())
        {
            if (_current is not null)
                Publish(Math.Clamp(percent, 0, 100), message, false);
        }
    }

    private void Publish(int phasePercent, string? message, bool isComplete)
    {
        var before = _definitions.TakeWhile(i => i != _current).Sum(i => i.Weight);
        int? percent = _current!.IsIndeterminate ? null : before + _current.Weight * phasePercent / 100;
        _statusService.SetStatus(new InitializationStatus(percent, message ?? _current.BaseMessage, isComplete));
    }
}
