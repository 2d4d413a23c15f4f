using Dorroza.Persistence;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Works across every setting type at once, unlike the per-type repository.
/// </summary>
public interface ISettingsRepository : IRepository
{
    /// <summary>
    /// Clears the last-updated marks older than resetBefore, which forces those types to refresh in
    /// full.
    /// </summary>
    Task ResetAllLastUpdatedAsync(DateTimeOffset resetBefore, CancellationToken cancellationToken);
}
