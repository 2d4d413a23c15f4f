namespace Dorroza.Communication.Peer.Discovery;

/// <summary>
/// UDP listening service settings.
/// </summary>
/// <param name="port">Listening port.</param>
internal class ListenerSettings(int port)
{
    /// <summary>
    /// Port checked by Start, which rejects anything outside 1 to 65535.
    /// </summary>
    internal int Port => _port;
    private readonly int _port = port;
}
