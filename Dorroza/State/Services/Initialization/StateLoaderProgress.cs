namespace Dorroza.State.Services.Initialization;

/// <summary>
/// Progress report carrying the current <see cref="StateLoaderStep"/>.
/// </summary>
public sealed record StateLoaderProgress(StateLoaderStep Step)
    : StateComponentProgress();
