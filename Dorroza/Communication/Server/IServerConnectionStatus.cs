namespace Dorroza.Communication.Server;

/// <summary>
/// The state of the connection to the site server.
/// </summary>
public interface IServerConnectionStatus
{
    /// <summary>
    /// Gets whether the device is connected to the site server.
    /// </summary>
    bool IsConnected { get; }

    /// <summary>
    /// Occurs when the connection opens or closes, with the new value of <see cref="IsConnected" />.
    /// </summary>
    event EventHandler<bool>? StatusChanged;
}
