/*
 * Reads and pushes day-part history through one server connection that is created without
 * authorization when the client is built. Both calls address the "dayParts" service and use the
 * shared web JSON options.
 */
namespace Dorroza.Historical.Server;

using Dorroza.Communication.Server.Connection;
using Dorroza.Historical.Site;

internal class DayPartsServiceClient :
    IDayPartsServiceClient
{
    private const string ServiceName = "dayParts";

    private readonly IServerConnection _connection;

    public DayPartsServiceClient(IServerConnectionFactory connectionFactory)
    {
        // The connection is created once and reused, so every request from this client carries the
        // authorization type chosen here.
        _connection = connectionFactory.CreateConnection(AuthorizationType.None);
    }

    public async Task<DateTimeOffset?> GetLastPushedAsync(CancellationToken cancellationToken)
    {
        var uri = $"{ServiceName}/lastPush";

        return await _connection.MakeRequestAsync<DateTimeOffset?>(uri, JsonSerializerOptionsCache.Web, cancellationToken);
    }

    public async Task PushAsync(List<DayPart> dayParts, CancellationToken cancellationToken)
    {
        var uri = $"{ServiceName}/";

        // The list goes out as the request body. The typed response is awaited only so the call
        // completes, and it is then discarded.
        await _connection.MakeRequestAsync<List<DayPart>>(uri, dayParts, JsonSerializerOptionsCache.Web, cancellationToken);
    }
}
