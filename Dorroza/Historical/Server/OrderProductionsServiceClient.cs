/*
 * Uploads order production records to the server and reads back the time of the latest push. A
 * single connection, made once at construction, carries both requests, and each method derives its
 * path from the service name, so no call order is required.
 */
using System.Text.Json;
using Dorroza.Communication.Peer;
using Dorroza.Communication.Server.Connection;
using Dorroza.Historical.Site;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Historical.Server;

internal class OrderProductionsServiceClient : IOrderProductionsServiceClient
{
    private const string ServiceName = "orderProductions";

    private readonly IServerConnection _connection;

    public OrderProductionsServiceClient(IServerConnectionFactory connectionFactory)
    {
        // One connection per client, created once with standard (system token) authorization and reused for every
        // request.
        _connection = connectionFactory.CreateConnection(AuthorizationType.Standard);
    }

    public async Task PushAsync(List<OrderProduction> ordersProduction, CancellationToken cancellationToken)
    {
        // For this service the path becomes "orderProductions/"; the whole list goes out in one
        // request.
        var path = $"{ServiceName}/";
        await _connection.MakeRequestAsync(path, ordersProduction, JsonSerializerOptionsCache.Web, cancellationToken);
    }

    public async Task<DateTimeOffset?> GetLastPushedAsync(CancellationToken cancellationToken)
    {
        var path = $"{ServiceName}/lastPush";
        // Reads "orderProductions/lastPush"; the nullable return means a null timestamp is a
        // possible answer.
        return await _connection.MakeRequestAsync<DateTimeOffset?>(path, JsonSerializerOptionsCache.Web, cancellationToken);
    }
}
