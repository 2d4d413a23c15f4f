namespace Dorroza.Net.Sockets;

/// <summary>
/// Creates <see cref="IUdpClient"/> instances.
/// </summary>
public interface IUdpClientFactory
{
    /// <summary>
    /// Creates a client for sending only.
    /// </summary>
    IUdpClient CreateUdpClient();

    /// <summary>
    /// Creates a client bound to <paramref name="port"/> on every local address.
    /// </summary>
    IUdpClient CreateUdpClient(int port);
}
