/*
 * Speaks the diagnostic upload protocol of the server's "files" service. A caller first initiates
 * with the file size, site, device number and timestamp to get an InitiateUploadResponse, then
 * sends parts as raw HTTP content, and finally completes or aborts by upload id together with site
 * and device number. All calls share one connection, created with standard authorization, and the
 * JSON requests use the web serializer options.
 */
using System.Net.Http;
using Dorroza.Communication.Server.Connection;
using Dorroza.Diagnostic.Site;
using Dorroza.Device.Services.Server;

namespace Dorroza.Diagnostic.Server;

using JsonSerializerOptionsCache = Dorroza.Device.Services.Server.JsonSerializerOptionsCache;

/// <summary>
/// httpClient connection to the diagnostic server
/// </summary>
internal class DiagnosticServiceClient(IServerConnectionFactory connectionFactory) : IDiagnosticServiceClient
{
    private const string ServiceName = "files";
    /// <summary>
    /// Created once when the client is constructed and reused for every route.
    /// </summary>
    private readonly IServerConnection _connection = connectionFactory.CreateConnection(AuthorizationType.Standard);

    /// <inheritdoc/>
    public async Task<InitiateUploadResponse> InitiateUploadAsync(long fileSize, Guid site, int deviceNumber, DateTimeOffset timestamp, CancellationToken cancellationToken)
    {
        var route = $"{ServiceName}/initiate";
        var request= new InitiateUploadRequest
        {
            FileSize = fileSize,
            DeviceNumber = deviceNumber,
            Site = site,
            Timestamp = timestamp
        };
        // The only call here that returns a response body; the other JSON calls return nothing.
        return await _connection.MakeRequestAsync<InitiateUploadRequest, InitiateUploadResponse>(route, request, JsonSerializerOptionsCache.Web, cancellationToken);
    }

    /// <inheritdoc/>
    public async Task AbortUploadAsync(Guid uploadId, Guid site, int deviceNumber, CancellationToken cancellationToken)
    {
        var request = new AbortUploadRequest
        {
            UploadId = uploadId,
            DeviceNumber = deviceNumber,
            Site = site
        };
        var route = $"{ServiceName}/abort";
        await _connection.MakeRequestAsync(route, request, JsonSerializerOptionsCache.Web, cancellationToken);
    }

    /// <inheritdoc/>
    public async Task UploadPartAsync(HttpContent content, CancellationToken cancellationToken)
    {
        var route = $"{ServiceName}/upload";
        // Unlike the other routes, no upload id, site or device number is added here; the
        // caller-built HttpContent is sent raw rather than serialized as JSON.
        await _connection.MakeRawRequestAsync(route, content, cancellationToken);
    }

    /// <inheritdoc/>
    public async Task CompleteUploadAsync(Guid uploadId, Guid site, int deviceNumber, CancellationToken cancellationToken)
    {
        var request = new CompleteUploadRequest
        {
            UploadId = uploadId,
            DeviceNumber = deviceNumber,
            Site = site
        };
        var route = $"{ServiceName}/complete";
        // Uses the same request shape as abort and differs only in the route.
        await _connection.MakeRequestAsync(route, request, JsonSerializerOptionsCache.Web, cancellationToken);
    }
}
