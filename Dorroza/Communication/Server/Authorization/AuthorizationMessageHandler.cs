/*
 * Adds a bearer token from the authentication service to each outgoing request. When no token is
 * available, it answers 401 locally without sending anything. When the server replies 401, it
 * clears the cached authorization so the next request authenticates again.
 */
using Dorroza.Communication.Server.Authentication;
using Microsoft.Extensions.DependencyInjection;
using System.Net;

namespace Dorroza.Communication.Server.Authorization;

public class AuthorizationMessageHandler : DelegatingHandler
{
  private readonly IAuthenticationService _authenticationService;

  public AuthorizationMessageHandler(IServiceProvider serviceProvider)
  {
    _authenticationService = serviceProvider.GetRequiredService<IAuthenticationService>();
  }

  protected override async Task<HttpResponseMessage> SendAsync(
    HttpRequestMessage request,
    CancellationToken cancellationToken
  )
  {
    string? accessToken = await _authenticationService.AuthorizeAsync(cancellationToken);
    if (accessToken is null)
      return new HttpResponseMessage(HttpStatusCode.Unauthorized);

    request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", accessToken);

    HttpResponseMessage response = await base.SendAsync(request, cancellationToken);
    if (response.StatusCode == HttpStatusCode.Unauthorized)
      await _authenticationService.ClearAuthorizationAsync(cancellationToken);

    return response;
  }
}
