/*
 * Uploads production item records to a server service and reads back when the last push took
 * place. Each request travels over the one connection built in the constructor, and both paths
 * start with the service name, so the methods keep no other shared state and can be called in any
 * order.
 */
using System.Text.Json;
using Dorroza.Communication.Peer;
using Dorroza.Communication.Server.Connection;
using Dorroza.Historical.Site;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Historical.Server;

internal class ProductionItemsServiceClient : IProductionItemsServiceClient
{
    private const string ServiceName = "productionItems";

    private readonly IServerConnection _connection;

    public ProductionItemsServiceClient(IServerConnectionFactory connectionFactory)
    {
        // One connection per client, created once with standard (system token) authorization and reused for every
        // request.
        _connection = connectionFactory.CreateConnection(AuthorizationType.Standard);
    }

    public async Task<DateTimeOffset?> GetLastPushedAsync(CancellationToken cancellationToken)
    {
        var path = $"{ServiceName}/lastPush";
        // Targets "productionItems/lastPush"; a null timestamp is a valid result.
        return await _connection.MakeRequestAsync<DateTimeOffset?>(path, JsonSerializerOptionsCache.Web, cancellationToken);
    }

    public async Task PushAsync(List<ProductionItem> productionItems, CancellationToken cancellationToken)
    {
        var path = $"{ServiceName}/";
        // Targets "productionItems/", sending the entire list in one request.
        await _connection.MakeRequestAsync(path, productionItems, JsonSerializerOptionsCache.Web, cancellationToken);
    }
}
