/*
 * Supplies paged Item records from a source chosen by the node's role. A node whose IsLeader is
 * false asks the leader peer device, and any other node asks the server. Peer results carry the
 * leader's reported time, and server results carry the local time taken before the request.
 * Communication exceptions become (null, null) after logging, and other exceptions propagate.
 */
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Server.Connection;
using Dorroza.Data;
using Dorroza.Data.Site;
using Dorroza.Logging;
using Dorroza.Prediction.Peering;
using Dorroza.Prediction.Site;
using Microsoft.Extensions.Logging;
using PeerRecordsWithTime = Dorroza.Communication.Peer.RecordsWithTime<Dorroza.Prediction.Site.Item>;

namespace Dorroza.Prediction.Items;

internal class RemoteItemProvider : IRemoteItemProvider
{
    private readonly IItemsServiceClient _leaderClient;
    private readonly ILogger _logger;
    private readonly Dorroza.Prediction.Server.IItemsServiceClient _serverClient;
    private readonly ITimeProvider _timeProvider;

    public RemoteItemProvider(IItemsServiceClient leaderClient, Dorroza.Prediction.Server.IItemsServiceClient serverClient,
        ITimeProvider timeProvider, ILogger<PredictionService> logger)
    {
        _leaderClient = leaderClient;
        _logger = logger;
        _serverClient = serverClient;
        _timeProvider = timeProvider;
    }

    #region IRemoteItemProvider Members

    public async Task<(Item[]?, DateTimeOffset?)> GetItemsAsync(PagedRequest request, RefreshContext context, CancellationToken cancellationToken)
    {
        // Only an explicit false selects the leader, and reading LeaderDevice.Value throws when no
        // leader device is set.
        if (context.IsLeader == false)
            return await GetFromLeaderAsync(context.LeaderDevice!.Value, request, cancellationToken);

        return await GetFromServerAsync(request, cancellationToken);
    }



    private async Task<(Item[]?, DateTimeOffset?)> GetFromLeaderAsync(int leaderDevice, PagedRequest request, CancellationToken cancellationToken)
    {
        _logger.LogDebug("Getting items from leader.");
        
        try
        {
            PeerRecordsWithTime communicationResults = await _leaderClient.GetItemsAsync(leaderDevice, request, cancellationToken);
            _logger.LogDebug("{Count} items received from leader", communicationResults.Records.Count);
            // Both the records and the time come from the leader's response.
            return (communicationResults.Records.ToArray(), communicationResults.Time);
        }
        catch (PeerCommunicationException pe)
        {
            // An unavailable peer logs a warning, and any other peer result logs an error naming
            // the device.
            if (pe.Result == PeerResult.NotAvailable)
            {
                _logger.LogWarning("Communication issue refreshing items from leader.");
            }
            else
            {
                _logger.LogError("Unexpected error obtaining items from Peer {Peer}.", leaderDevice);
            }

            // Both values are null so the caller can tell a failure from an empty page.
            return (null, null);
        }
    }

    private async Task<(Item[]?, DateTimeOffset?)> GetFromServerAsync(PagedRequest request, CancellationToken cancellationToken)
    {
        _logger.LogDebug("Getting items from server.");
        // Taken before the request, so the returned time is when the request began.
        DateTimeOffset requestTime = _timeProvider.GetLocalNow();

        try
        {
            Item[]? results = await _serverClient.GetItemsAsync(request, cancellationToken);
            _logger.LogDebug("{Count} items received from server.", results!.Length);
            return (results, requestTime);
        }
        catch (ServerCommunicationException se)
        {
            if (se.Result == ServerResult.NotAvailable)
            {
                _logger.LogWarning("Communication issue refreshing items from server.");
            }
            else
            {
                // This branch logs the exception itself and also reports it.
                _logger.LogAndReportError(se, "Unexpected error refreshing items from server.");
            }

            return (null, null);
        }
    }

    #endregion
}
