namespace Dorroza.State.Services.Initialization;

/// <summary>
/// Progress of a single source's pull: how many of the total items have been pulled so far.
/// </summary>
public sealed record PullProgress(string SourceId, int Pulled, int Total)
    : StateComponentProgress();
