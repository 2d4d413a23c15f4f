/*
 * Requests settings from a numbered peer, returning a SettingsResult asynchronously.
 */
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Peering;

internal interface ISettingsServiceClient
{
    Task<SettingsResult> GetSettingsAsync(int peer, SettingsRequest request, CancellationToken cancellationToken);
}
