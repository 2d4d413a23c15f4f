/*
 * Contract for issuing and checking the shared peer credential string.
 */
namespace Dorroza.Communication.Peer.Authorization;

public interface IBasicAuthorizationProvider
{
    string GetAuthorization( );
    bool Validate( string username, string password );
}
