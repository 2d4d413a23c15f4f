/*
 * Sends an authentication request to a peer over HTTP. Basic credentials from the provider go into
 * the client's default headers, the info is posted as JSON, and the JSON reply is read back as the
 * result.
 */
using Dorroza.Communication.Peer.Authentication;
using Dorroza.Communication.Peer.Authorization;
using System.Net.Http.Headers;
using System.Net.Http.Json;

namespace Dorroza.Communication.Peer.Clients;

internal class AuthenticationServiceClient
{
    private readonly IBasicAuthorizationProvider _authorizationProvider;
    private readonly HttpClient _client;

    internal AuthenticationServiceClient(HttpClient client, IBasicAuthorizationProvider authorizationProvider)
    {
        _authorizationProvider = authorizationProvider;
        _client = client;
    }

    internal async Task<AuthenticationResult?> AuthenticateAsync(AuthenticationInfo authenticationInfo, CancellationToken cancellationToken)
    {
        var authorization = _authorizationProvider.GetAuthorization();
        // The header is set on the client's default headers, so it also goes out with any later
        // request sent through this same HttpClient instance.
        _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", authorization);
        var response = await _client.PostAsJsonAsync("authentication/", authenticationInfo, cancellationToken);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<AuthenticationResult>(cancellationToken: cancellationToken);
    }
}
