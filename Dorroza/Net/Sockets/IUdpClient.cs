using System.Net;
using System.Net.Sockets;

namespace Dorroza.Net.Sockets;

/// <summary>
/// A UDP client behind an interface; the members are those of <see cref="UdpClient"/>.
/// </summary>
public interface IUdpClient : IDisposable
{
    void Close();
    ValueTask<UdpReceiveResult> ReceiveAsync(CancellationToken cancellationToken);
    int Send(byte[] datagram, int bytes, IPEndPoint endPoint);
    ValueTask<int> SendAsync(ReadOnlyMemory<byte> datagram, IPEndPoint endPoint, CancellationToken cancellationToken);
}
