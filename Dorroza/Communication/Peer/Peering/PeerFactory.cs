/*
 * Creates a Peer for a device. It first gets a connection from the connection factory, keyed by
 * the device number, then passes that connection with the device host, system info, time provider
 * and log scope provider to the new Peer.
 */
using Dorroza.Application;
using Dorroza.Devices;
using Dorroza.Communication.Peer.Logging;
using Microsoft.Extensions.Logging;

namespace Dorroza.Communication.Peer.Peering;

using Device = Dorroza.Devices.Device;

internal class PeerFactory : IPeerFactory
{
    private readonly IPeerConnectionFactory _connectionFactory;
    private readonly IDeviceHost _deviceHost;
    private readonly ILogScopeProvider _logScopeProvider;
    private readonly ITimeProvider _timeProvider;
    private readonly ISystemInfo _systemInfo;

    public PeerFactory(IPeerConnectionFactory connectionFactory, IDeviceHost deviceHost, ISystemInfo systemInfo, ITimeProvider timeProvider, ILogScopeProvider logScopeProvider)
    {
        _connectionFactory = connectionFactory;
        _deviceHost = deviceHost;
        _logScopeProvider = logScopeProvider;
        _systemInfo = systemInfo;
        _timeProvider = timeProvider;
    }

    public IPeerInternal CreatePeer(Device device, ILogger logger)
    {
        // The connection and the Peer receive the same logger, so their entries share one
        // category.
        var connection = _connectionFactory.CreateConnection(device.Number, logger);
        return new Peer(device, connection, _deviceHost, _systemInfo, _timeProvider, _logScopeProvider, logger);
    }
}
