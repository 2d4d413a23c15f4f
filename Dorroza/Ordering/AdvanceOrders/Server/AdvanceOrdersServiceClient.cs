/*
 * Calls the server's advanceOrders service over one connection created in the constructor with
 * standard authorization, sending each request as JSON with the cached web serializer options.
 */
using Dorroza.Communication.Server.Connection;

namespace Dorroza.Ordering.AdvanceOrders.Server;

using Dorroza.State.AdvanceOrders.Site;

internal class AdvanceOrdersServiceClient : IAdvanceOrdersServiceClient
{
    private const string ServiceName = "advanceOrders";

    private readonly IServerConnection _connection;

    public AdvanceOrdersServiceClient(IServerConnectionFactory connectionFactory)
    {
        _connection = connectionFactory.CreateConnection(AuthorizationType.Standard);
    }

    public Task<List<AdvanceOrder>> GetOrdersAsync(
        List<AdvanceOrderRequest> requests,
        CancellationToken cancellationToken
    )
    {
        // Paths come from ServiceName: get goes to "advanceOrders/get", reconcile to
        // "advanceOrders/reconcile" and push to "advanceOrders/" itself.
        var url = $"{ServiceName}/get";

        return _connection.MakeRequestAsync<List<AdvanceOrderRequest>, List<AdvanceOrder>>(
            url,
            requests,
            JsonSerializerOptionsCache.Web,
            cancellationToken
        );
    }

    public async Task PushOrdersAsync(
        List<AdvanceOrder> orders,
        CancellationToken cancellationToken
    )
    {
        var url = $"{ServiceName}/";

        // Push uses the MakeRequestAsync overload with no reply type and awaits it, so the method
        // completes when that call does.
        await _connection.MakeRequestAsync(url, orders, JsonSerializerOptionsCache.Web, cancellationToken);
    }

    public Task<ReconcileReply> ReconcileOrdersAsync(
        ReconcileRequest request,
        CancellationToken cancellationToken
    )
    {
        var url = $"{ServiceName}/reconcile";

        return _connection.MakeRequestAsync<ReconcileRequest, ReconcileReply>(
            url,
            request,
            JsonSerializerOptionsCache.Web,
            cancellationToken
        );
    }
}
