namespace Dorroza.Communication.Server.Authorization;

/// <summary>
/// A basic authorization provider for HTTP requests.
/// </summary>
public interface IBasicAuthorizationProvider
{
    /// <summary>
    /// Returns the value used for requests made with AuthorizationType.Basic.
    /// </summary>
    string GetAuthorization();
}
