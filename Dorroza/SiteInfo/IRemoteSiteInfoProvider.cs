using Dorroza.Data;
using Dorroza.Site;

namespace Dorroza.SiteInfo;

/// <summary>
/// Supplies site information from a remote source for a refresh; the context carries the refresh
/// state.
/// </summary>
internal interface IRemoteSiteInfoProvider
{
    /// <summary>
    /// Retrieves information about the current site.
    /// </summary>
    /// <param name="context">The <see cref="RefreshContext"/> for the refresh.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/> yielding a <see cref="Site.SiteInfo"/>.</returns>
    Task<Site.SiteInfo> GetSiteInfoAsync(RefreshContext context, CancellationToken cancellationToken);
}
