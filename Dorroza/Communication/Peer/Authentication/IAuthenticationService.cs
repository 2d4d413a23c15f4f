/*
 * Declares the handshake-check contract and its three result codes: AuthenticationService returns
 * Mismatch for every failed identity check and AlreadyConnected for a refused binding.
 */
using System.Threading;
using System.Threading.Tasks;
using Dorroza.Communication.Peer.Authentication;
using Dorroza.Communication.Peer.Sockets;

namespace Dorroza.Communication.Peer.Authentication;

public enum AuthenticationResultCode
{
    Success,
    Mismatch,
    AlreadyConnected
}

internal interface IAuthenticationService
{
    Task<AuthenticationResult> AuthenticateAsync( AuthenticationInfo authenticationInfo,
        IPeerSocket socket,
        CancellationToken cancellationToken );
}
