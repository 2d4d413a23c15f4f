using Dorroza.Authentication.Site;

namespace Dorroza.Communication.Server.Clients;

/// <summary>
/// A client interface for authentication services.
/// </summary>
interface IAuthenticationServiceClient
{
    /// <summary>
    /// Authenticates a device with the server.
    /// <param name="authenticationInfo">Authorization information.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken" />.</param>
    /// </summary>
    Task<AuthenticationResult> AuthenticateAsync(AuthenticationInfo authenticationInfo, CancellationToken cancellationToken);
}
