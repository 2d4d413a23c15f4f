/*
 * Rejects a request whose Site is null or empty, returning a message; null means valid. The format
 * is checked later by AuthenticationService.
 */
using Dorroza.Api.Authentication;
using Dorroza.Api.Validation;

namespace Dorroza.Communication.Api.Authentication
{
    internal class AuthenticationValidator : IValidator<AuthenticationInfo>
    {
        public string Validate(AuthenticationInfo authenticationInfo)
        {
            if(string.IsNullOrEmpty(authenticationInfo.Site))
            {
                return "Site is required.";
            }
            return null;
        }
    }
}
