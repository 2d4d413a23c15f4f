namespace Dorroza.Application.Initialization.Progress;

/// <summary>
/// Turns the phases of initialization into overall progress.
/// </summary>
internal interface IInitializationProgressCoordinator
{
    void BeginPhase(InitializationPhase phase);

    void Complete();

    void ReportPhaseProgress(int percent, string? message = null);
}
