namespace Dorroza.Shell.Providers;

/// <summary>
/// Counts of a station's queue.
/// </summary>
internal interface IQueueCountProvider : IDisposable
{
    Action? Changed { get; set; }
    void Initialize(int station);
    int GetBacklog();
    int GetInProgress();
    int GetFinished();
}
