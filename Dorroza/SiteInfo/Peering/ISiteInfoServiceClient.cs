using Dorroza.Communication.Peer;
using Dorroza.Site;

namespace Dorroza.SiteInfo.Peering;

/// <summary>
/// Provides services for sending device data related peering messages.
/// </summary>
internal interface ISiteInfoServiceClient
{
    #region Methods

    /// <summary>
    /// Requests latest data for the specified device.
    /// </summary>
    /// <param name="device">Device number.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/>, yielding a <see cref="Site.SiteInfo"/>.</returns>
    Task<Site.SiteInfo> GetSiteInfoAsync(int device, CancellationToken cancellationToken);

    #endregion Methods
}
