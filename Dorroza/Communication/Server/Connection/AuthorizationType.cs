namespace Dorroza.Communication.Server.Connection;

/// <summary>
/// Defines the functionality of authorization type to use when making http requests to server.
/// </summary>
public enum AuthorizationType
{
    /// <summary>
    /// Authorize request using system token.
    /// </summary>
    Standard,

    /// <summary>
    /// Authorize request using basic token.
    /// </summary>
    Basic,

    /// <summary>
    /// Does not authorize request using any token.
    /// </summary>
    None
}
