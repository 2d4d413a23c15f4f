using System.Net;
using System.Net.Sockets;

namespace Dorroza.Sockets;

/// <summary>
/// A network socket behind an interface; the members are those of <see cref="Socket"/>.
/// </summary>
public interface ISocket : IDisposable
{
    int Available { get; }
    bool Connected { get; }
    bool NoDelay { get; set; }
    EndPoint? RemoteEndPoint { get; }

    Task<ISocket> AcceptAsync(CancellationToken cancellationToken);
    void Bind(EndPoint localEndPoint);
    void Close();
    ValueTask ConnectAsync(IPAddress address, int port, CancellationToken cancellationToken);
    void Listen();
    ValueTask<int> ReceiveAsync(Memory<byte> buffer, CancellationToken cancellationToken);
    ValueTask<int> SendAsync(ReadOnlyMemory<byte> buffer, CancellationToken cancellationToken);
    void Shutdown(SocketShutdown how);
}
