/*
 * Supplies paged Duration records from a source chosen by the node's role. A node whose IsLeader
 * is false asks the leader peer device, and any other node asks the server. Peer results carry the
 * time the leader reports, while server results carry the local time taken just before the
 * request. Communication exceptions are logged and turned into a (null, null) result, and other
 * exceptions propagate.
 */
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Server.Connection;
using Dorroza.Data;
using Dorroza.Data.Site;
using Dorroza.Logging;
using Dorroza.Prediction.Peering;
using Dorroza.Prediction.Site;
using Microsoft.Extensions.Logging;
using PeerRecordsWithTime = Dorroza.Communication.Peer.RecordsWithTime<Dorroza.Prediction.Site.Duration>;

namespace Dorroza.Prediction.Durations;

internal class RemoteDurationProvider : IRemoteDurationProvider
{
    private readonly IDurationsServiceClient _leaderClient;
    private readonly ILogger _logger;
    private readonly Dorroza.Prediction.Server.IDurationsServiceClient _serverClient;
    private readonly ITimeProvider _timeProvider;

    public RemoteDurationProvider(IDurationsServiceClient leaderClient,
        Dorroza.Prediction.Server.IDurationsServiceClient serverClient,
        ITimeProvider timeProvider, ILogger<PredictionService> logger)
    {
        _leaderClient = leaderClient;
        _logger = logger;
        _serverClient = serverClient;
        _timeProvider = timeProvider;
    }

    #region IRemoteDurationProvider Members

    public async Task<(Duration[]?, DateTimeOffset?)> GetDurationsAsync(PagedRequest request, RefreshContext context, CancellationToken cancellationToken)
    {
        // Only an explicit false selects the leader, so a null IsLeader goes to the server.
        // Reading LeaderDevice.Value throws when no leader device is set.
        if (context.IsLeader == false)
            return await GetFromLeaderAsync(context.LeaderDevice!.Value, request, cancellationToken);

        return await GetFromServerAsync(request, cancellationToken);
    }

    private async Task<(Duration[]?, DateTimeOffset?)> GetFromLeaderAsync(int leaderDevice, PagedRequest request, CancellationToken cancellationToken)
    {
        _logger.LogDebug("Getting durations from leader.");
        
        try
        {
            PeerRecordsWithTime communicationResults = await _leaderClient.GetDurationsAsync(leaderDevice, request, cancellationToken);

            _logger.LogDebug("{Count} durations received from leader", communicationResults.Records.Count);
            // Both the records and the time come from the leader's response.
            return (communicationResults.Records.ToArray(), communicationResults.Time);
        }
        catch (PeerCommunicationException pe)
        {
            // An unavailable peer logs a warning, and any other peer result logs an error naming
            // the device.
            if (pe.Result == PeerResult.NotAvailable)
            {
                _logger.LogWarning("Communication issue refreshing durations from leader.");
            }
            else
            {
                _logger.LogError("Unexpected error obtaining durations from Peer {Peer}.", leaderDevice);
            }

            // Both values are null so the caller can tell a failure from an empty page.
            return (null, null);
        }
    }

    private async Task<(Duration[]?, DateTimeOffset?)> GetFromServerAsync(PagedRequest request, CancellationToken cancellationToken)
    {
        _logger.LogDebug("Getting durations from server.");
        // Taken before the request, so the returned time is when the request began, not when it
        // finished.
        DateTimeOffset requestTime = _timeProvider.GetLocalNow();

        try
        {
            Duration[]? results = await _serverClient.GetDurationsAsync(request, cancellationToken);
            _logger.LogDebug("{Count} durations received from server.", results!.Length);
            return (results, requestTime);
        }
        catch (ServerCommunicationException se)
        {
            if (se.Result == ServerResult.NotAvailable)
            {
                _logger.LogWarning("Communication issue refreshing durations from server.");
            }
            else
            {
                // Unlike the other branches, this logs the exception itself and also reports it.
                _logger.LogAndReportError(se, "Unexpected error refreshing durations from server.");
            }

            return (null, null);
        }
    }

    #endregion
}
