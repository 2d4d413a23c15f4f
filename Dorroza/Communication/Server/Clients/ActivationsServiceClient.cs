/*
 * Wraps the activations service's two POST endpoints. Both go over one connection created with
 * Basic authorization, send a system ID as JSON (plus a code for the status check), and read the
 * JSON reply with the shared web serializer options. A status check answered with 404 yields null
 * instead of an error, and other failures propagate as ServerCommunicationException.
 */
using Dorroza.Activation;
using Dorroza.Activation.Site;
using Dorroza.Communication.Server.Connection;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Server.Clients
{
  class ActivationsServiceClient : IActivationsServiceClient
  {
    private const string ServiceName = "activations";

    private readonly IServerConnection _connection;

    public ActivationsServiceClient(IServerConnectionFactory connectionFactory)
    {
      // The connection is created once and reused for both calls. Per ServerConnectionFactory,
      // Basic selects the "Basic" named client and reads its credentials header value at this
      // point.
      _connection = connectionFactory.CreateConnection(AuthorizationType.Basic);
    }

    public async Task<ActivationStatusResult?> CheckActivationStatusAsync(
        string systemId,
        string code,
        CancellationToken cancellationToken = default
    )
    {
      var path = ServiceName + "/status";

      CheckActivationStatusRequest request = new() { Code = code, SystemId = systemId };

      try
      {
        return await _connection.MakeRequestAsync<CheckActivationStatusRequest, ActivationStatusResult>(
            path,
            request,
            JsonSerializerOptionsCache.Web,
            cancellationToken
        );
      }
      catch (ServerCommunicationException ex)
      {
        // CheckResponse attaches the HTTP status, so a 404 here means no activation status and
        // becomes null. Network-layer failures carry no status code and are rethrown.
        if (ex.HttpStatusCode == HttpStatusCode.NotFound)
        {
          return null;
        }

        throw;
      }
    }

    public async Task<ActivationResult> CreateActivationAsync(string systemId, CancellationToken cancellationToken = default)
    {
      var path = ServiceName + "/";

      ActivationRequest request = new() { SystemId = systemId };

      return await _connection.MakeRequestAsync<ActivationRequest, ActivationResult>(
          path,
          request,
          JsonSerializerOptionsCache.Web,
          cancellationToken
      );
    }
  }
}
