/*
 * Gets a SettingsResult for a request from a remote source, asynchronously.
 */
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Refresh;

internal interface IRemoteSettingsProvider
{
    Task<SettingsResult> GetSettingsAsync(SettingsRequest request, CancellationToken cancellationToken);
}
