/*
 * Creates an access token with an expiry for a signed-in application.
 */
using Dorroza.Integrations.Site;

namespace Dorroza.Communication.Api.Authentication
{
    internal interface ITokenGenerator
    {
        AuthToken GenerateToken(Dorroza.Integrations.Site.Application application);
    }
}
