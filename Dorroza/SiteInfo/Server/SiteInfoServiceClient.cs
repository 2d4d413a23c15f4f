/*
 * Requests site info from the server over one connection that is created at construction without
 * authorization and reused for every call. The JSON body is read with the shared web serializer
 * options.
 */
using Dorroza.Communication.Server.Connection;
using Dorroza.Device.Services.Server;
using Dorroza.Site;

namespace Dorroza.SiteInfo.Server;

using JsonSerializerOptionsCache = Dorroza.Device.Services.Server.JsonSerializerOptionsCache;

/// <inheritdoc/>
internal class SiteInfoServiceClient : ISiteInfoServiceClient
{
    private const string ServiceName = "siteInfo";
    private readonly IServerConnection _connection;

    public SiteInfoServiceClient(IServerConnectionFactory connectionFactory)
    {
        _connection = connectionFactory.CreateConnection(AuthorizationType.None);
    }

    public async Task<Site.SiteInfo?> GetSiteInfoAsync(Guid site, CancellationToken cancellationToken)
    {
        // The request path is the service name with a trailing slash, which gives "siteInfo/".
        string url = $"{ServiceName}/";

        return await _connection.MakeRequestAsync<Site.SiteInfo>(url, JsonSerializerOptionsCache.Web, cancellationToken);
    }
}
