using Dorroza.Data;

namespace Dorroza.SiteInfo;

/// <summary>
/// Provides internal services for managing updated site information data.
/// </summary>
internal interface ISiteInfoServiceInternal : ISiteInfoService
{
    #region Properties

    /// <summary>
    /// Indicates if the service is loaded and available for use.
    /// </summary>
    bool IsLoaded { get; }

    /// <summary>
    /// Raised when the service is loaded and available for use.
    /// </summary>
    event Action Loaded;

    #endregion Properties

    #region Methods

    /// <summary>
    /// Retrieves site information.
    /// </summary>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/> yielding a <see cref="Site.SiteInfo"/>.</returns>
    Task<Site.SiteInfo> GetSiteInfoAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Refreshes the site information.
    /// </summary>
    /// <param name="context">The <see cref="RefreshContext"/> for the refresh.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/> yielding a <see cref="bool"/> indicating true if site information was updated or false if not.</returns>
    Task<bool> RefreshSiteInfoAsync(RefreshContext context, CancellationToken cancellationToken);

    #endregion Methods
}
