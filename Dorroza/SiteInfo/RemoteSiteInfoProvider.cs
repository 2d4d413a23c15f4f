/*
 * Chooses where site info comes from during a refresh: a follower asks the leader device over the
 * peer channel, and otherwise the server is asked for the configured site. Both paths log known
 * communication failures and turn them into a null result, so a null return means nothing was
 * fetched this time.
 */
using Dorroza.Application;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Server.Connection;
using Dorroza.Data;
using Dorroza.Logging;
using Dorroza.Site;
using Dorroza.SiteInfo.Peering;
using Dorroza.SiteInfo.Server;
using Microsoft.Extensions.Logging;

namespace Dorroza.SiteInfo;

/// <inheritdoc/>
internal class RemoteSiteInfoProvider(
        Peering.ISiteInfoServiceClient leaderClient,
        Server.ISiteInfoServiceClient serverClient,
        ILogger<Integrations.ApplicationService> logger,
        IDeviceHostConfigProperties deviceHostConfigProperties)
    : IRemoteSiteInfoProvider
{
    /// <inheritdoc/>
    public async Task<Site.SiteInfo?> GetSiteInfoAsync(RefreshContext context, CancellationToken cancellationToken)
    {
        // IsLeader is nullable and only an explicit false goes to the leader; true and null both
        // fall through to the server. On the leader path the leader device number is assumed to be
        // present.
        if (context.IsLeader is false)
        {
            return await GetFromLeaderAsync(context.LeaderDevice!.Value, cancellationToken);
        }
        else
        {
            return await GetFromServerAsync(cancellationToken);
        }
    }
    private async Task<Site.SiteInfo?> GetFromLeaderAsync(int leaderDevice, CancellationToken cancellationToken)
    {
        logger.LogDebug("Getting site info from leader.");
        try
        {
            var info = await leaderClient.GetSiteInfoAsync(leaderDevice, cancellationToken);
            logger.LogDebug("Site info received from leader.");
            return info;
        }
        catch (PeerCommunicationException ex)
        {
            // NotAvailable is logged as a warning; any other peer result is logged as an error
            // naming the peer, without the exception. Exceptions of other types are not caught
            // here.
            if (ex.Result is PeerResult.NotAvailable)
            {
                logger.LogWarning("Communication issue refreshing site info from leader.");
            }
            else
            {
                logger.LogError("Unexpected error obtaining site info from Peer {Peer}.", leaderDevice);
            }
            return null;
        }
    }
    /// <inheritdoc/>
    public async Task<Site.SiteInfo?> GetFromServerAsync(CancellationToken cancellationToken)
    {
        logger.LogDebug("Getting site info from server.");
        try
        {
            // The site comes from the device host configuration, not from the refresh context.
            var info = await serverClient.GetSiteInfoAsync(deviceHostConfigProperties.Site, cancellationToken);
            logger.LogDebug("Site info received from server.");
            return info;
        }
        catch (ServerCommunicationException ex)
        {
            if (ex.Result is ServerResult.NotAvailable)
            {
                logger.LogWarning("Communication issue refreshing site info from server.");
            }
            else
            {
                logger.LogAndReportError(ex, "Unexpected error refreshing site info from server.");
            }
            return null;
        }
    }
}
