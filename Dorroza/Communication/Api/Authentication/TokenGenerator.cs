/*
 * Creates a token from 16 cryptographically random bytes, Base64-encoded to a 24-character string,
 * expiring 30 minutes after the current time.
 */
using Dorroza.Integrations.Site;
using System;
using System.Security.Cryptography;

namespace Dorroza.Communication.Api.Authentication
{
    internal class TokenGenerator : ITokenGenerator
    {
        private const int ExpirationMinutes = 30;
        public AuthToken GenerateToken(Dorroza.Integrations.Site.Application application)
        {
            var token = Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));
            var expiration = DateTimeOffset.Now.AddMinutes(ExpirationMinutes);
            return new AuthToken(token, expiration);
        }
    }
}
