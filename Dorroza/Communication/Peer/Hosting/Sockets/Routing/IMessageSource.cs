/*
 * Describes the sender of a routed message: its device number, connection state and peer id.
 */
namespace Dorroza.Communication.Peer.Hosting.Sockets.Routing;

public interface IMessageSource
{
    int Device { get; }
    bool IsConnected { get; }

    string GetPeerId( );
}
