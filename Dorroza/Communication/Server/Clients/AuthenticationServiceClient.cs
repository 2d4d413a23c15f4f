/*
 * Posts the caller's authentication info as JSON to "authentication/" over a Basic-authorized
 * connection and returns the deserialized result. No HTTP status is turned into a null result
 * here, so a non-success response surfaces as ServerCommunicationException, with Result
 * NotAvailable for 401 and Error otherwise.
 */
using Dorroza.Authentication.Site;
using Dorroza.Communication.Server.Connection;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Server.Clients
{
  class AuthenticationServiceClient : IAuthenticationServiceClient
  {
    private const string ServiceName = "authentication";

    private readonly IServerConnection _connection;

    public AuthenticationServiceClient(IServerConnectionFactory connectionFactory)
    {
      _connection = connectionFactory.CreateConnection(AuthorizationType.Basic);
    }

    public async Task<AuthenticationResult> AuthenticateAsync(
        AuthenticationInfo authenticationInfo,
        CancellationToken cancellationToken = default
    )
    {
      var path = ServiceName + "/";

      return await _connection.MakeRequestAsync<AuthenticationInfo, AuthenticationResult>(
          path,
          authenticationInfo,
          JsonSerializerOptionsCache.Web,
          cancellationToken
      );
    }
  }
}
