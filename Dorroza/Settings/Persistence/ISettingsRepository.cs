using Dorroza.Persistence;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Works across every setting type at once, unlike the per-type repository.
/// </summary>
public interface ISettingsRepository : IRepository
{
    /// <summary>
    /// Moves the last-updated marks later than resetBefore back to it, which makes those types
    /// refresh everything changed since then; earlier marks are kept.
    /// </summary>
    Task ResetAllLastUpdatedAsync(DateTimeOffset resetBefore, CancellationToken cancellationToken);
}
