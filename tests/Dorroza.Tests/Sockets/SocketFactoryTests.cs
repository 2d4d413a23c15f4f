using System.Net;
using System.Net.Sockets;
using Dorroza.Sockets;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Sockets;

public class SocketFactoryTests
{
    [Fact]
    public async Task Sockets_ConnectOnLoopback_AndCarryBytesBothWays()
    {
        var factory = new ServiceCollection().AddSharedServices().BuildServiceProvider().GetRequiredService<ISocketFactory>();
        using var cancellation = new CancellationTokenSource(TimeSpan.FromSeconds(10));
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using var server = factory.CreateSocket(SocketType.Stream, ProtocolType.Tcp);
        server.Bind(new IPEndPoint(IPAddress.Loopback, port));
        server.Listen();

        using var client = factory.CreateSocket(SocketType.Stream, ProtocolType.Tcp);
        var accepting = server.AcceptAsync(cancellation.Token);
        await client.ConnectAsync(IPAddress.Loopback, port, cancellation.Token);
        using var accepted = await accepting;

        await client.SendAsync(new byte[] { 1, 2, 3 }, cancellation.Token);
        var buffer = new byte[3];
        Assert.Equal(3, await accepted.ReceiveAsync(buffer, cancellation.Token));
        Assert.Equal(new byte[] { 1, 2, 3 }, buffer);
        Assert.Equal(IPAddress.Loopback, SocketHelper.GetIP4Address(accepted.RemoteEndPoint));
    }
}
