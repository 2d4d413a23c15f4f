using Dorroza.Communication.Server.Connection;
using Dorroza.Messaging.Site;

namespace Dorroza.Messaging.Server;

/// <inheritdoc/>
internal class WebhooksServiceClient : IWebhooksServiceClient
{
    private const string ServiceName = "webhooks";
    private readonly IServerConnection _connection;

    public WebhooksServiceClient(IServerConnectionFactory connectionFactory)
    {
        _connection = connectionFactory.CreateConnection(AuthorizationType.Standard);
    }

    public async Task CreateLocalWebhookAsync(LocalWebhookRequest request)
    {
        await _connection.MakeRequestAsync($"{ServiceName}/local", request, JsonSerializerOptionsCache.Web, CancellationToken.None);
    }

    public async Task InvokeWebhookAsync(WebhookRequest request)
    {
        await _connection.MakeRequestAsync($"{ServiceName}/", request, JsonSerializerOptionsCache.Web, CancellationToken.None);
    }
}
