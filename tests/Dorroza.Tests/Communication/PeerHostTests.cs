using System.Net;
using System.Net.Sockets;
using System.Threading.Channels;
using Dorroza.Application;
using Dorroza.Communication;
using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Authentication;
using Dorroza.Communication.Peer.Discovery;
using Dorroza.Communication.Peer.Hosting;
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Peer.Sockets;
using Dorroza.Communication.Peer.Sockets.Messaging;
using Dorroza.Communication.Server;
using Dorroza.Persistence.System;
using Dorroza.Devices;
using Dorroza.Upgrade;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Communication;

using Device = Dorroza.Devices.Device;

public class PeerHostTests
{
    private sealed class Host : IDeviceHost
    {
        public int Number => 1;
        public Guid Site { get; } = Guid.NewGuid();
        public Version Version { get; } = new(1, 0);
        public DateTimeOffset LaunchedTime { get; } = DateTimeOffset.Now;
        public string AuthCode => "host-code";
        public Task<string> GetSystemIdAsync(CancellationToken cancellationToken) => Task.FromResult("host-system");
    }

    private sealed class Devices : IDeviceService
    {
        private readonly List<Device> _devices =
        [
            new() { Number = 1, AuthCode = "host-code", IsRegistered = true, SystemId = "host-system", IPAddress = IPAddress.Loopback },
            new() { Number = 2, AuthCode = "peer-code", IsRegistered = true, SystemId = "peer-system" }
        ];

        public int DeviceCount => _devices.Count;
        public event Action<DeviceChange>? DeviceChanged { add { } remove { } }
        public event Action? DevicesLoaded { add { } remove { } }
        public Device? GetDevice(int id) => _devices.Find(i => i.Number == id);
        public List<Device> GetDevices() => [.. _devices];
        public Task InitializeAsync(CancellationToken cancellationToken) => Task.CompletedTask;
        public void Terminate() { }
        public Task UpdateDeviceConnectionFromAsync(int device, IPAddress address) => Task.CompletedTask;
        public Task UpdateDeviceConnectionToAsync(int device, IPAddress address) => Task.CompletedTask;
    }

    private sealed class Settings : IDeviceSettingsProvider
    {
        public bool IsSettingsLoaded => true;
        public event Action<int>? IPEndpointSettingChanged { add { } remove { } }
        public event Action<int>? SettingsChanged { add { } remove { } }
        public event Action? SettingsLoaded { add { } remove { } }
        public DeviceSettings? GetSettings(int number) => new();
    }

    private sealed class Network(bool available) : ICommunicationStatus
    {
        public bool IsNetworkAvailable => available;
        public IReadOnlyList<IPAddress> LocalIPAddresses => [IPAddress.Parse("10.0.0.1")];
        public event Action<bool>? NetworkAvailabilityChanged { add { } remove { } }
    }

    private sealed class System : ISystemInfo
    {
        public string DeviceName => "kitchen-1";
        public string Platform => "Linux";
    }

    private sealed class Upgrade : IUpgradeStatus
    {
        public UpgradeStatus Status => UpgradeStatus.None;
    }

    private sealed class Directories(string root) : IApplicationDirectories
    {
        public string GetCacheDirectory() => Path.Combine(root, "cache");
        public string GetDatabase() => Path.Combine(root, "data");
        public string GetLog() => Path.Combine(root, "logs");
        public string GetRoot() => root;
        public string GetUpgrade() => Path.Combine(root, "upgrade");
    }

    private static ServiceProvider CreateServices(int port, int discoveryPort = 0, int peerConnectionTimeout = 30_000, bool network = true)
    {
        var host = new Host();
        return new ServiceCollection()
            .AddLogging()
            .AddSharedServices()
            .AddSystemPersistence()
            .AddServerCommunication()
            .AddServerConnection("http://127.0.0.1:9/", autoConnect: false)
            .AddPeerCommunication()
            .AddSingleton<IApplicationDirectories>(new Directories(Directory.CreateTempSubdirectory().FullName))
            .AddSingleton(new PeerCommunicationSettings
            {
                Hosting = new HostingSettings { Port = port },
                Peering = new PeeringSettings { RequestPort = port, DiscoveryPort = discoveryPort },
                Leadership = new LeadershipSettings { PeerConnectionTimeoutMilliseconds = peerConnectionTimeout }
            })
            .AddSingleton<IDeviceHost>(host)
            .AddSingleton<IDeviceHostConfigProperties>(host)
            .AddSingleton<IDeviceHostRuntimeProperties>(host)
            .AddSingleton<IDeviceService, Devices>()
            .AddSingleton<IDeviceSettingsProvider, Settings>()
            .AddSingleton<ICommunicationStatus>(new Network(network))
            .AddSingleton<ISystemInfo, System>()
            .AddSingleton<IUpgradeStatus, Upgrade>()
            .BuildServiceProvider();
    }

    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    [Fact]
    public async Task PeerRequests_ReachTheirRoutesOnLoopback_AndAPeerOfAnotherNumberIsRefused()
    {
        var port = FreePort();
        using var services = CreateServices(port);
        var router = services.GetRequiredService<IMessageRouter>();
        var host = services.GetRequiredService<IHost>();
        router.Start();
        var running = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        host.StatusChanged += status => { if (status == HostingStatus.Running) running.TrySetResult(); };
        host.Start(IPAddress.Loopback, port);
        try
        {
            await running.Task.WaitAsync(TimeSpan.FromSeconds(10));
            using var socket = services.GetRequiredService<IPeerSocketFactory>().CreateSocket(2);
            await socket.ConnectAsync(IPAddress.Loopback, port, CancellationToken.None);

            var leader = await socket.SendAndReceiveAsync<NoRequest, int?>("leader.get", default, CancellationToken.None);
            var refused = await socket.SendAndReceiveAsync<AuthenticationInfo, AuthenticationResult>("authenticate",
                new AuthenticationInfo { SourceDevice = 2, DestinationDevice = 3, AuthCode = "peer-code", SystemId = "peer-system" },
                CancellationToken.None);

            Assert.Null(leader.Reply);
            Assert.Equal(AuthenticationResultCode.Mismatch, refused.Reply!.Code);
        }
        finally
        {
            host.Stop();
            router.Stop();
        }
    }

    [Fact]
    public async Task Requests_ThatArriveInPiecesOverSeveralReads_AreEachAnswered()
    {
        var port = FreePort();
        using var services = CreateServices(port);
        var router = services.GetRequiredService<IMessageRouter>();
        var host = services.GetRequiredService<IHost>();
        router.Start();
        var running = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        host.StatusChanged += status => { if (status == HostingStatus.Running) running.TrySetResult(); };
        host.Start(IPAddress.Loopback, port);
        try
        {
            await running.Task.WaitAsync(TimeSpan.FromSeconds(10));
            var serializer = services.GetRequiredService<IMessageSerializer>();
            var first = serializer.Serialize<NoRequest>(1, 1, "leader.get", default);
            var second = serializer.Serialize<NoRequest>(1, 2, "leader.get", default);
            using var client = new TcpClient { NoDelay = true };
            await client.ConnectAsync(IPAddress.Loopback, port);
            var stream = client.GetStream();

            // The first request in two reads, the second one's start with the first one's end,
            // then the rest of the second in two more reads.
            byte[][] pieces = [first[..10], [.. first[10..], .. second[..10]], second[10..20], second[20..]];
            foreach (var piece in pieces)
            {
                await stream.WriteAsync(piece);
                await Task.Delay(200);
            }
            var replies = new List<int>();
            var buffer = new byte[4096];
            var received = 0;
            while (replies.Count < 2)
            {
                var read = await stream.ReadAsync(buffer.AsMemory(received)).AsTask().WaitAsync(TimeSpan.FromSeconds(10));
                Assert.NotEqual(0, read);
                received += read;
                while (serializer.Evaluate(buffer, 0, received) is { Code: EvaluateResultCode.Full, Length: int length })
                {
                    replies.Add(serializer.Deserialize(buffer, 0, length)!.Body.Id);
                    received -= length;
                    Array.Copy(buffer, length, buffer, 0, received);
                }
            }

            Assert.Equal([1, 2], replies);
        }
        finally
        {
            host.Stop();
            router.Stop();
        }
    }

    [Fact]
    public async Task ADiscoveryDatagramFromAnotherAddress_IsReportedAsAPeerOfItsSiteAndNumber()
    {
        using var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        var port = ((IPEndPoint)probe.Client.LocalEndPoint!).Port;
        probe.Dispose();
        using var services = CreateServices(FreePort(), port);
        var discovery = services.GetRequiredService<IDiscoveryService>();
        var running = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        var found = new TaskCompletionSource<DiscoveredPeer>(TaskCreationOptions.RunContinuationsAsynchronously);
        discovery.StatusChanged += status => { if (status == DiscoveryStatus.Running) running.TrySetResult(); };
        discovery.PeerFound += peer => found.TrySetResult(peer);
        var site = Guid.NewGuid();
        byte[] datagram = [0x02, .. site.ToByteArray(), 2];
        discovery.Enable();
        try
        {
            await running.Task.WaitAsync(TimeSpan.FromSeconds(10));
            using var sender = new UdpClient();
            byte[] invalid = [0x01, 0x00];
            await sender.SendAsync(invalid, invalid.Length, new IPEndPoint(IPAddress.Loopback, port));
            await sender.SendAsync(datagram, datagram.Length, new IPEndPoint(IPAddress.Loopback, port));
            var peer = await found.Task.WaitAsync(TimeSpan.FromSeconds(10));

            Assert.Equal(IPAddress.Loopback, peer.Address);
            Assert.Equal(site, peer.Site);
            Assert.Equal(2, peer.Device);
        }
        finally
        {
            discovery.Disable();
        }
    }

    [Fact]
    public async Task APeerThatConnectsIn_TurnsDiscoveryOff()
    {
        var port = FreePort();
        using var services = CreateServices(port, FreePort());
        var statuses = Channel.CreateUnbounded<DiscoveryStatus>();
        services.GetRequiredService<IPeerService>().DiscoveryStatusChanged += status => statuses.Writer.TryWrite(status);
        var peerCommunication = services.GetRequiredService<IPeerCommunication>();
        var running = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        services.GetRequiredService<IHost>().StatusChanged += status => { if (status == HostingStatus.Running) running.TrySetResult(); };
        peerCommunication.Initialize();
        try
        {
            // Peer 2 has no fixed address and dials this device, so discovery runs until it does.
            while (await statuses.Reader.ReadAsync().AsTask().WaitAsync(TimeSpan.FromSeconds(10)) != DiscoveryStatus.Running) { }
            await running.Task.WaitAsync(TimeSpan.FromSeconds(10));
            using var socket = services.GetRequiredService<IPeerSocketFactory>().CreateSocket(2);
            await socket.ConnectAsync(IPAddress.Loopback, port, CancellationToken.None);
            var authenticated = await socket.SendAndReceiveAsync<AuthenticationInfo, AuthenticationResult>("authenticate",
                new AuthenticationInfo { SourceDevice = 2, DestinationDevice = 1, AuthCode = "peer-code", SystemId = "peer-system", ApplicationVersion = new(1, 0) },
                CancellationToken.None);

            Assert.Equal(AuthenticationResultCode.Success, authenticated.Reply!.Code);
            while (await statuses.Reader.ReadAsync().AsTask().WaitAsync(TimeSpan.FromSeconds(10)) != DiscoveryStatus.Disabled) { }
        }
        finally
        {
            peerCommunication.Terminate();
        }
    }

    [Fact]
    public async Task WithNoNetwork_DiscoveryIsReportedDisabled()
    {
        using var services = CreateServices(FreePort(), FreePort(), network: false);
        var status = new TaskCompletionSource<DiscoveryStatus>(TaskCreationOptions.RunContinuationsAsynchronously);
        services.GetRequiredService<IPeerService>().DiscoveryStatusChanged += s => status.TrySetResult(s);
        var peerCommunication = services.GetRequiredService<IPeerCommunication>();
        peerCommunication.Initialize();
        try
        {
            Assert.Equal(DiscoveryStatus.Disabled, await status.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        }
        finally
        {
            peerCommunication.Terminate();
        }
    }

    [Fact]
    public async Task WithNoPeerConnectedInTime_TheDeviceElectsItself_AndAPeerAskingOnLoopbackLearnsIt()
    {
        var port = FreePort();
        using var services = CreateServices(port, FreePort(), peerConnectionTimeout: 0);
        var leaderService = services.GetRequiredService<ILeaderService>();
        var elected = new TaskCompletionSource<int?>(TaskCreationOptions.RunContinuationsAsynchronously);
        leaderService.LeaderChanged += leader => elected.TrySetResult(leader);
        var peerCommunication = services.GetRequiredService<IPeerCommunication>();
        var running = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        services.GetRequiredService<IHost>().StatusChanged += status => { if (status == HostingStatus.Running) running.TrySetResult(); };
        peerCommunication.Initialize();
        try
        {
            Assert.Equal(1, await elected.Task.WaitAsync(TimeSpan.FromSeconds(10)));
            await running.Task.WaitAsync(TimeSpan.FromSeconds(10));
            using var socket = services.GetRequiredService<IPeerSocketFactory>().CreateSocket(2);
            await socket.ConnectAsync(IPAddress.Loopback, port, CancellationToken.None);
            var leader = await socket.SendAndReceiveAsync<NoRequest, int?>("leader.get", default, CancellationToken.None);

            Assert.True(leaderService.IsLeader);
            Assert.Equal(1, leader.Reply);
        }
        finally
        {
            peerCommunication.Terminate();
        }
    }
}
