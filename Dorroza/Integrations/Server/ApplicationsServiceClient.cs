/*
 * Fetches applications from the server's "applications/" operation, sending the caller's record
 * ids with update times and reading the reply with the cached Web JSON options.
 */
using System.Text.Json;
using Dorroza.Communication.Server.Connection;
using Dorroza.Data;
using Dorroza.Device.Services.Server;
using Dorroza.Integrations.Site;
using Dorroza.Logging;

namespace Dorroza.Integrations.Server;

using JsonSerializerOptionsCache = Dorroza.Device.Services.Server.JsonSerializerOptionsCache;

using Application = Dorroza.Integrations.Site.Application;

internal class ApplicationsServiceClient : IApplicationsServiceClient
{
    private const string ServiceName = "applications";

    private readonly IServerConnection _connection;

    public ApplicationsServiceClient(IServerConnectionFactory connectionFactory)
    {
        // The connection uses standard authorization. It is created once per client instance and
        // reused for every request.
        _connection = connectionFactory.CreateConnection(AuthorizationType.Standard);
    }

    public async Task<Application[]> GetApplicationsAsync(RecordIdAndUpdated[] records,
        CancellationToken cancellationToken)
    {
        var operation = $"{ServiceName}/";
        // Exceptions from MakeRequestAsync are not caught here; RemoteApplicationProvider handles
        // ServerCommunicationException.
        return await _connection.MakeRequestAsync<RecordIdAndUpdated[], Application[]>(operation, records,
            JsonSerializerOptionsCache.Web, cancellationToken);
    }
}
