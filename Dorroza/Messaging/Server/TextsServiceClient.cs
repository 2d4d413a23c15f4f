using Dorroza.Communication.Server.Connection;
using Dorroza.Messaging.Site;

namespace Dorroza.Messaging.Server;

/// <inheritdoc/>
internal class TextsServiceClient : ITextsServiceClient
{
    private const string ServiceName = "texts";
    private readonly IServerConnection _connection;

    public TextsServiceClient(IServerConnectionFactory connectionFactory)
    {
        _connection = connectionFactory.CreateConnection(AuthorizationType.Standard);
    }

    public async Task SendTextAsync(TextRequest request)
    {
        await _connection.MakeRequestAsync($"{ServiceName}/", request, JsonSerializerOptionsCache.Web, CancellationToken.None);
    }
}
