namespace Dorroza.Communication.Server.Connection;

/// <summary>
/// Factory to create a connection to remote server.
/// </summary>
public interface IServerConnectionFactory
{
    /// <summary>
    /// Creates a new connection to remote server
    /// </summary>
    /// <param name="authorizationType">How to authorize the request to the server.</param>
    /// <returns>A connection.</returns>
    IServerConnection CreateConnection(AuthorizationType authorizationType = AuthorizationType.Standard);
}
