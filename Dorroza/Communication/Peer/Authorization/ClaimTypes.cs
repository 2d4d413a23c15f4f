/*
 * Holds the custom claim type identifiers that ClaimsPrincipalExtensions looks up to read a peer's
 * device number and session token.
 */
using System.Security.Claims;

namespace Dorroza.Communication.Peer.Authorization;

internal static class ClaimTypes
{
    internal const string Device = "http://auth.app/identity/claims/custom/Device";
    internal const string SessionToken = "http://auth.app/identity/claims/custom/SessionToken";
}
