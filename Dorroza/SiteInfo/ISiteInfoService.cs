using Dorroza.Site;

namespace Dorroza.SiteInfo;

/// <summary>
/// Provides site information.
/// </summary>
public interface ISiteInfoService
{
    /// <summary>
    /// Initializes the service.
    /// </summary>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/>.</returns>
    Task InitializeAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Retrieves the latest site information.
    /// </summary>
    /// <returns>A <see cref="SiteInformation"/> containing the latest site information.</returns>
    SiteInformation GetSiteInfo();

    /// <summary>
    /// Raised when the site info changes.
    /// </summary>
    event Action SiteInfoChanged;
}
