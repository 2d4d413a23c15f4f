namespace Dorroza.State.Services.Initialization;

/// <summary>
/// Progress report carrying the current <see cref="SynchronizationStep"/>;
/// <see cref="IsLeader"/> tells whether the report was emitted in the leader role.
/// </summary>
public sealed record SynchronizationProgress(SynchronizationStep Step, bool IsLeader)
    : StateComponentProgress();
