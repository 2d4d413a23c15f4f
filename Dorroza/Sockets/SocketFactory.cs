using System.Net;
using System.Net.Sockets;

namespace Dorroza.Sockets;

/// <summary>
/// Implementation of <see cref="ISocketFactory"/>.
/// </summary>
internal class SocketFactory : ISocketFactory
{
    public ISocket CreateSocket(SocketType socketType, ProtocolType protocolType) =>
        new SocketAdapter(new Socket(socketType, protocolType));

    /// <summary>
    /// Implementation of <see cref="ISocket"/> that passes each call on to a <see cref="Socket"/>.
    /// </summary>
    private sealed class SocketAdapter(Socket socket) : ISocket
    {
        public int Available => socket.Available;
        public bool Connected => socket.Connected;
        public bool NoDelay { get => socket.NoDelay; set => socket.NoDelay = value; }
        public EndPoint? RemoteEndPoint => socket.RemoteEndPoint;

        public async Task<ISocket> AcceptAsync(CancellationToken cancellationToken) =>
            new SocketAdapter(await socket.AcceptAsync(cancellationToken));

        public void Bind(EndPoint localEndPoint) => socket.Bind(localEndPoint);
        public void Close() => socket.Close();
        public void Dispose() => socket.Dispose();

        public ValueTask ConnectAsync(IPAddress address, int port, CancellationToken cancellationToken) =>
            socket.ConnectAsync(address, port, cancellationToken);

        public void Listen() => socket.Listen();

        public ValueTask<int> ReceiveAsync(Memory<byte> buffer, CancellationToken cancellationToken) =>
            socket.ReceiveAsync(buffer, SocketFlags.None, cancellationToken);

        public ValueTask<int> SendAsync(ReadOnlyMemory<byte> buffer, CancellationToken cancellationToken) =>
            socket.SendAsync(buffer, SocketFlags.None, cancellationToken);

        public void Shutdown(SocketShutdown how) => socket.Shutdown(how);
    }
}
