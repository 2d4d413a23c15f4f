/*
 * Reads a peer's device number and session token from its claims. Single throws unless exactly one
 * matching claim exists, and int.Parse throws on a non-numeric value.
 */
using System.Linq;
using System.Security.Claims;

namespace Dorroza.Communication.Peer.Authorization;

public static class ClaimsPrincipalExtensions
{
    public static int GetDevice( this ClaimsPrincipal peer )
    {
        return int.Parse( peer.Claims.Single( i => i.Type == ClaimTypes.Device ).Value );
    }

    public static string GetSessionToken( this ClaimsPrincipal peer )
    {
        return peer.Claims.Single( i => i.Type == ClaimTypes.SessionToken ).Value;
    }
}
