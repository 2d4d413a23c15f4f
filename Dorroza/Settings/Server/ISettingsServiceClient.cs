/*
 * Requests a SettingsResult for a SettingsRequest; the cancellation token is optional.
 */
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Server;

internal interface ISettingsServiceClient
{
    Task<SettingsResult> GetSettingsAsync(SettingsRequest request, CancellationToken cancellationToken = default);
}
