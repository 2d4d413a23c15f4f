using System.Net;
using System.Net.Sockets;

namespace Dorroza.Net.Sockets;

/// <summary>
/// Implementation of <see cref="IUdpClientFactory"/>. A client made without a port may send to the broadcast address.
/// </summary>
internal class UdpClientFactory : IUdpClientFactory
{
    public IUdpClient CreateUdpClient() => new UdpClientAdapter(new UdpClient { EnableBroadcast = true });

    public IUdpClient CreateUdpClient(int port) => new UdpClientAdapter(new UdpClient(port));

    /// <summary>
    /// Implementation of <see cref="IUdpClient"/> that passes each call on to a <see cref="UdpClient"/>.
    /// </summary>
    private sealed class UdpClientAdapter(UdpClient client) : IUdpClient
    {
        public void Close() => client.Close();
        public void Dispose() => client.Dispose();

        public ValueTask<UdpReceiveResult> ReceiveAsync(CancellationToken cancellationToken) =>
            client.ReceiveAsync(cancellationToken);

        public int Send(byte[] datagram, int bytes, IPEndPoint endPoint) => client.Send(datagram, bytes, endPoint);

        public ValueTask<int> SendAsync(ReadOnlyMemory<byte> datagram, IPEndPoint endPoint, CancellationToken cancellationToken) =>
            client.SendAsync(datagram, endPoint, cancellationToken);
    }
}
