/*
 * Runs one asynchronous update pass and reports its RefreshSettingsResult.
 */
namespace Dorroza.Settings.Refresh;

internal interface ISettingsUpdater
{
    Task<RefreshSettingsResult> UpdateAsync(CancellationToken cancellationToken);
}
