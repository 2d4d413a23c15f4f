using System.Net;
using Dorroza.Application;
using Dorroza.Communication;
using Dorroza.Communication.Peer.Discovery;
using Dorroza.Communication.Peer.Hosting;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Prediction;
using Dorroza.Upgrade;

namespace Dorroza.Tests.State;

/// <summary>
/// Device 1, the device under test.
/// </summary>
internal sealed class HostDevice : IDeviceHostConfigProperties, IDeviceHostRuntimeProperties
{
    public int Number => 1;
    public Guid Site { get; } = Guid.NewGuid();
    public Version Version { get; } = new(1, 0);
    public DateTimeOffset LaunchedTime { get; } = DateTimeOffset.Now;
}

/// <summary>
/// The peer network as device 1 sees it: the leader, when there is one, was elected elsewhere and
/// stays connected; no request goes out to it.
/// </summary>
internal sealed class PeerNetwork(int? leader) : ILeaderService, IPeerService, ICommunicationStatus
{
    public bool? IsLeader => leader is null ? null : leader == 1;
    public int? LeaderDevice => leader;
    public LeaderInfo? LeaderInfo => null;
    public event Action<bool?>? IsLeaderChanged { add { } remove { } }
    public event Action<int?>? LeaderChanged { add { } remove { } }
    public Task WaitForLeaderAsync(CancellationToken cancellationToken) => Task.CompletedTask;

    public bool AllPeersConnected => true;
    public IPAddress? HostingIPAddress => IPAddress.Loopback;
    public int HostingPort => 0;
    public event Action<DiscoveryStatus>? DiscoveryStatusChanged { add { } remove { } }
    public event Action<HostingStatus>? HostingStatusChanged { add { } remove { } }
    public event Action<int>? PeerConnected { add { } remove { } }
    public event Action<int>? PeerDisconnected { add { } remove { } }
    public IPeer? GetPeer(int device) => null;
    public bool IsPeerConnected(int device) => device == leader;

    public Task<SendMessageResult<TReply>> SendMessageAsync<TRequest, TReply>(int device, string type,
        TRequest payload = default!, bool throwExceptions = false, CancellationToken cancellationToken = default)
        => throw new InvalidOperationException($"No request to a peer expected, got {type}.");

    public bool IsNetworkAvailable => true;
    public IReadOnlyList<IPAddress> LocalIPAddresses => [IPAddress.Loopback];
    public event Action<bool>? NetworkAvailabilityChanged { add { } remove { } }
}

/// <summary>
/// No upgrade is running or required.
/// </summary>
internal sealed class NoUpgrade : IUpgradeService
{
    public IActiveUpgrade? ActiveUpgrade => null;
    public bool IsUpgradeRequired => false;
    public UpgradeStatus Status => UpgradeStatus.None;
    public event Action? UpgradeRequired { add { } remove { } }
    public event Action UpgradeStarting { add { } remove { } }
    public void Initialize() { }
    public void Terminate() { }
}

/// <summary>
/// Prediction is not asked while dynamic durations are off.
/// </summary>
internal sealed class NoPredictions : IPredictionService
{
    public StepDuration[] GetDurations(string name, string sourceId)
        => throw new InvalidOperationException("No prediction expected.");
    public Task InitializeAsync(CancellationToken cancellationToken) => Task.CompletedTask;
    public Task TerminateAsync() => Task.CompletedTask;
}
