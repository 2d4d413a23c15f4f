/*
 * Immutable record pairing an auth token with the DateTime it expires.
 */
using System;

namespace Dorroza.Api.Authentication
{
    public record AuthenticationResult(string AuthToken, DateTime Expiration);
}
