/*
 * Authenticates credentials, returning a token result or null when rejected.
 */
using Dorroza.Api.Authentication;

namespace Dorroza.Communication.Api.Authentication
{
    internal interface IAuthenticationService
    {
        AuthenticationResult Authenticate(AuthenticationInfo authenticationInfo);
    }
}
