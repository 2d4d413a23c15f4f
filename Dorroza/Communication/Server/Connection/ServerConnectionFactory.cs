using Dorroza.Communication.Server.Authorization;
using Dorroza.Net.Http;
using Microsoft.Extensions.Options;
using System.Net.Http.Headers;

namespace Dorroza.Communication.Server.Connection
{
  class ServerConnectionFactory : IServerConnectionFactory
  {
    private readonly IBasicAuthorizationProvider _authorizationProvider;
    private readonly Dorroza.Net.Http.IHttpClientFactory _httpClientFactory;

    public ServerConnectionFactory(Dorroza.Net.Http.IHttpClientFactory httpClientFactory, IBasicAuthorizationProvider authorizationProvider)
    {
      _authorizationProvider = authorizationProvider;
      _httpClientFactory = httpClientFactory;
    }

    /// <summary>
    /// Standard uses the default client, which attaches the system token; the others use the named
    /// "Basic" client, and the credentials header is only set for Basic itself.
    /// </summary>
    public IServerConnection CreateConnection(AuthorizationType authorizationType)
    {
      var httpClient = authorizationType switch
      {
        AuthorizationType.Standard => _httpClientFactory.CreateClient(Options.DefaultName),
        _ => _httpClientFactory.CreateClient("Basic"),
      };

      if (authorizationType == AuthorizationType.Basic)
      {
        var credentials = _authorizationProvider.GetAuthorization();

        // Credentials are read once here, so a connection keeps the value it was created with.
        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", credentials);
      }

      return new ServerConnection(httpClient);
    }
  }
}
