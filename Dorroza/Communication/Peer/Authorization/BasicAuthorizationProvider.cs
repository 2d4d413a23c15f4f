/*
 * Produces and checks the shared peer credential string: the Base64 of the UTF-8 text
 * "username:password", built once from a fixed pair and cached in a static field.
 */
using System;
using System.Text;

namespace Dorroza.Communication.Peer.Authorization;

internal class BasicAuthorizationProvider : IBasicAuthorizationProvider
{
    private static readonly string _basicAuthorization = BuildBasicAuthorization( "Peer", "<peer-password>" );

    public string GetAuthorization( )
    {
        // Returns the bare Base64 value, without any scheme prefix.
        return _basicAuthorization;
    }

    /// <summary>
    /// Rebuilds the encoded string from the given pair and compares it with the cached one
    /// ordinally; a null part formats as empty text.
    /// </summary>
    public bool Validate( string username, string password )
    {
        return BuildBasicAuthorization( username, password ) == _basicAuthorization;
    }

    private static string BuildBasicAuthorization( string username, string password )
    {
        var credentials = string.Format( "{0}:{1}", username, password );
        var encodedCredentials = Convert.ToBase64String( Encoding.UTF8.GetBytes( credentials ) );

        return encodedCredentials;
    }
}
