/*
 * Sends advance-order reads, pushes and reconciliation to the leader peer when this device is not
 * the leader, and to the server otherwise. Each operation logs the attempt, calls one client and
 * returns its result. A communication exception from that client is caught, and the method returns
 * null or false instead. A NotAvailable result is logged as a warning; any other result is logged
 * and reported as an error. Exceptions of other types are not caught here. Reconciliation reads a
 * single LeaderInfo snapshot, while the fetch and push paths read IsLeader and LeaderDevice
 * separately.
 */
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Server.Connection;
using Dorroza.Logging;
using Dorroza.Ordering.AdvanceOrders.Peering;
using Dorroza.State.AdvanceOrders.Site;
using Microsoft.Extensions.Logging;

namespace Dorroza.Ordering.AdvanceOrders;

/// <inheritdoc />
internal class RemoteAdvanceOrdersProvider(
    IAdvanceOrdersServiceClient leaderClient,
    Server.IAdvanceOrdersServiceClient serverClient,
    ILeaderService leaderService,
    ILogger<RemoteAdvanceOrdersProvider> logger) : IRemoteAdvanceOrdersProvider
{
    private readonly IAdvanceOrdersServiceClient _leaderClient = leaderClient;
    private readonly ILeaderService _leaderService = leaderService;
    private readonly ILogger _logger = logger;
    private readonly Server.IAdvanceOrdersServiceClient _serverClient = serverClient;

    /// <inheritdoc />
    public async Task<List<Dorroza.State.AdvanceOrders.Site.AdvanceOrder>?> GetOrdersAsync(List<AdvanceOrderRequest> requests, CancellationToken cancellationToken)
    {
        // On this path LeaderDevice is expected to be known whenever IsLeader is false. Value on a
        // missing device throws InvalidOperationException, which the catch below does not handle.
        if (_leaderService.IsLeader == false)
        {
            _logger.LogDebug("Getting {Count} advance orders from leader.", requests.Count);
            try
            {
                var orders = await _leaderClient.GetOrdersAsync(_leaderService.LeaderDevice!.Value, requests, cancellationToken);
                _logger.LogDebug("Received {Count} advance orders from leader.", orders.Count);
                return orders;
            }
            catch (PeerCommunicationException ex)
            {
                // NotAvailable is treated as an expected outage, so it gets only a warning. Every
                // other peer result is also reported as an error.
                if (ex.Result == PeerResult.NotAvailable)
                {
                    _logger.LogWarning("Communication issue retrieving advance orders from leader.");
                }
                else
                {
                    _logger.LogAndReportError(ex, "Unexpected error retrieving advance orders from leader.");
                }
            }

            // Null means the fetch failed, so callers can tell a failure apart from an empty list
            // returned by the leader.
            return null;
        }

        // This device is the leader, so it asks the server directly.
        _logger.LogDebug("Getting {Count} advance orders from server.", requests.Count);
        try
        {
            var orders = await _serverClient.GetOrdersAsync(requests, cancellationToken);
            _logger.LogDebug("Received {Count} advance orders from server.", orders.Count);
            return orders;
        }
        catch (ServerCommunicationException ex)
        {
            if (ex.Result == ServerResult.NotAvailable)
            {
                _logger.LogWarning("Communication issue retrieving advance orders from server.");
            }
            else
            {
                _logger.LogAndReportError(ex, "Unexpected error retrieving advance orders from server.");
            }
        }

        // Null on a server failure, matching the leader path.
        return null;
    }

    /// <inheritdoc />
    public async Task<bool> PushOrdersAsync(List<Dorroza.State.AdvanceOrders.Site.AdvanceOrder> orders, CancellationToken cancellationToken)
    {
        // Routing uses the same leader check as GetOrdersAsync.
        if (_leaderService.IsLeader == false)
        {
            _logger.LogDebug("Pushing {Count} advance orders to leader.", orders.Count);
            try
            {
                await _leaderClient.PushOrdersAsync(_leaderService.LeaderDevice!.Value, orders, cancellationToken);
                _logger.LogDebug("Successfully pushed {Count} advance orders to leader.", orders.Count);
                // True is returned only after the leader call completes without throwing.
                return true;
            }
            catch (PeerCommunicationException ex)
            {
                if (ex.Result == PeerResult.NotAvailable)
                {
                    _logger.LogWarning("Communication issue pushing advance orders to leader.");
                }
                else
                {
                    _logger.LogAndReportError(ex, "Unexpected error pushing advance orders to leader.");
                }
            }

            // False tells the caller the orders were not delivered and are still its
            // responsibility.
            return false;
        }

        _logger.LogDebug("Pushing {Count} advance orders to server.", orders.Count);
        try
        {
            await _serverClient.PushOrdersAsync(orders, cancellationToken);
            _logger.LogDebug("Successfully pushed {Count} advance orders to server.", orders.Count);
            return true;
        }
        catch (ServerCommunicationException ex)
        {
            if (ex.Result == ServerResult.NotAvailable)
            {
                _logger.LogWarning("Communication issue pushing advance orders to server.");
            }
            else
            {
                _logger.LogAndReportError(ex, "Unexpected error pushing advance orders to server.");
            }
        }

        // A failed server push also returns false rather than throwing.
        return false;
    }

    /// <inheritdoc />
    public async Task<ReconcileReply?> ReconcileOrdersAsync(ReconcileRequest request, CancellationToken cancellationToken)
    {
        // The snapshot is read once so the IsLeader check and the device come from the same value.
        // A null snapshot fails the pattern and, like IsLeader true, takes the server path.
        var leaderInfo = _leaderService.LeaderInfo;
        if (leaderInfo is {IsLeader: false})
        {
            _logger.LogDebug("Reconciling advance orders with leader.");
            try
            {
                // Value is safe here because the pattern above matched only a non-null snapshot.
                var reply = await _leaderClient.ReconcileOrdersAsync(leaderInfo.Value.Device, request, cancellationToken);
                _logger.LogDebug("Successfully reconciled advance orders with leader.");
                return reply;
            }
            catch (PeerCommunicationException ex)
            {
                if (ex.Result == PeerResult.NotAvailable)
                {
                    _logger.LogWarning("Communication issue reconciling advance orders with leader.");
                }
                else
                {
                    _logger.LogAndReportError(ex, "Unexpected error reconciling advance orders with leader.");
                }
            }

            return null;
        }

        _logger.LogDebug("Reconciling advance orders with server.");
        try
        {
            var reply = await _serverClient.ReconcileOrdersAsync(request, cancellationToken);
            _logger.LogDebug("Successfully reconciled advance orders with server.");
            return reply;
        }
        catch (ServerCommunicationException ex)
        {
            if (ex.Result == ServerResult.NotAvailable)
            {
                _logger.LogWarning("Communication issue reconciling advance orders with server.");
            }
            else
            {
                _logger.LogAndReportError(ex, "Unexpected error reconciling advance orders with server.");
            }
        }

        // Null signals that no reconcile reply was obtained from either target.
        return null;
    }
}
