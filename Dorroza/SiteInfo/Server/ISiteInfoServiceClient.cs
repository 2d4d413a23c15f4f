using Dorroza.Site;

namespace Dorroza.SiteInfo.Server;

/// <summary>
/// Provides services for sending site information data related service requests.
/// </summary>
internal interface ISiteInfoServiceClient
{
    #region Methods

    /// <summary>
    /// Retrieves the current site information.
    /// </summary>
    /// <param name="site">The site identifier to retrieve.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for canceling the asynchronous operation.</param>
    /// <returns>A <see cref="Task"/> containing the <see cref="Site.SiteInfo"/> with the requested site's info.</returns>
    Task<Site.SiteInfo> GetSiteInfoAsync(Guid site, CancellationToken cancellationToken);

    #endregion Methods
}
