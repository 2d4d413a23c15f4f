using Dorroza.Communication.Peer.Authentication;
using System.Net;

namespace Dorroza.Communication.Peer.Controllers;

/// <summary>
/// The older HTTP version's authentication service as AuthenticationController calls it, by the
/// caller's address, declared from it; this version's IAuthenticationService authenticates a peer's
/// socket. Nothing implements or registers it.
/// </summary>
public interface IAuthenticationService
{
    Task<AuthenticationResult> AuthenticateAsync(AuthenticationInfo authenticationInfo, IPAddress address);
}
