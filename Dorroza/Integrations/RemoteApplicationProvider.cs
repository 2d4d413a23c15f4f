/*
 * Chooses where application data comes from based on the node's role. A follower asks the leader
 * peer, and a leader or a node whose role is unknown asks the server. Both paths send the known
 * record ids with update times and return the received array. They return null when their client
 * throws its communication exception, logging a warning when the result is NotAvailable and an
 * error otherwise.
 */
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Server.Connection;
using Dorroza.Data;
using Dorroza.Integrations.Site;
using Dorroza.Logging;
using Microsoft.Extensions.Logging;

namespace Dorroza.Integrations;

using Application = Dorroza.Integrations.Site.Application;

internal class RemoteApplicationProvider : IRemoteApplicationProvider
{
    private readonly Peering.IApplicationsServiceClient _leaderClient;
    private readonly ILogger _logger;
    private readonly Server.IApplicationsServiceClient _serverClient;

    public RemoteApplicationProvider(Peering.IApplicationsServiceClient leaderClient,
        Server.IApplicationsServiceClient serverClient,
        ILogger<ApplicationService> logger)
    {
        _leaderClient = leaderClient;
        _logger = logger;
        _serverClient = serverClient;
    }

    /// <summary>
    /// IsLeader is nullable, so only an explicit false goes to the leader, and LeaderDevice must
    /// then have a value or reading Value throws. True or null goes to the server.
    /// </summary>
    public async Task<IEnumerable<Application>?> GetApplicationsAsync(RecordIdAndUpdated[] records,
        RefreshContext context, CancellationToken cancellationToken)
    {
        // Fetch applications from the leader peer
        if (context.IsLeader == false)
            return await GetFromLeaderAsync(context.LeaderDevice!.Value, records, cancellationToken);

        // Otherwise, fetch from the server
        return await GetFromServerAsync(records, cancellationToken);
    }

    private async Task<IEnumerable<Application>?> GetFromLeaderAsync(int leaderDevice, RecordIdAndUpdated[] records,
        CancellationToken cancellationToken)
    {
        _logger.LogDebug("Getting applications from leader.");

        try
        {
            var remoteApplications =
                await _leaderClient.GetApplicationsAsync(leaderDevice, records, cancellationToken);

            _logger.LogDebug("{Count} applications received from leader.", remoteApplications.Length);
            return remoteApplications;
        }
        catch (PeerCommunicationException ex)
        {
            // Any result other than NotAvailable is logged as an error naming the peer, without
            // the exception itself.
            if (ex.Result == PeerResult.NotAvailable)
                _logger.LogWarning("Communication issue refreshing applications from leader.");
            else
                _logger.LogError("Unexpected error obtaining applications from Peer {Peer}.", leaderDevice);
            // Null marks a failed fetch, while an empty array is a successful reply with no
            // applications. Exceptions of other types are not caught here and reach the caller.
            return null;
        }
    }

    private async Task<IEnumerable<Application>?> GetFromServerAsync(RecordIdAndUpdated[] records,
        CancellationToken cancellationToken)
    {
        _logger.LogDebug("Getting integrations from server.");

        try
        {
            var remoteApplications = await _serverClient.GetApplicationsAsync(records, cancellationToken);
            _logger.LogDebug("{Count} applications received from server.", remoteApplications.Length);

            return remoteApplications;
        }
        catch (ServerCommunicationException ex)
        {
            // Unlike the leader path, unexpected server failures hand the exception to
            // LogAndReportError.
            if (ex.Result == ServerResult.NotAvailable)
                _logger.LogWarning("Communication issue refreshing applications from server.");
            else
                _logger.LogAndReportError(ex, "Unexpected error refreshing applications from server.");
            return null;
        }
    }
}
