/*
 * Fetches site info from a peer device by sending a "siteinfo" message with a null payload and
 * returning the reply's Reply value.
 */
using Dorroza.Communication.Peer.Peering;
using Dorroza.Site;

namespace Dorroza.SiteInfo.Peering;

/// <inheritdoc/>
internal class SiteInfoServiceClient(IPeerService peerService) : ISiteInfoServiceClient
{
    /// <inheritdoc/>
    public async Task<Site.SiteInfo> GetSiteInfoAsync(int device, CancellationToken cancellationToken)
    {
        var reply = await peerService.SendMessageAsync<DateTimeOffset?, Site.SiteInfo>(device, "siteinfo", null, true, cancellationToken);
        return reply.Reply;
    }
}
