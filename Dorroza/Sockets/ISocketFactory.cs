using System.Net.Sockets;

namespace Dorroza.Sockets;

/// <summary>
/// Creates <see cref="ISocket"/> instances.
/// </summary>
public interface ISocketFactory
{
    ISocket CreateSocket(SocketType socketType, ProtocolType protocolType);
}
