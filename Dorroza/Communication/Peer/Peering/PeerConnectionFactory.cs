/*
 * Builds one PeerConnection per device. Each connection gets the shared RequestPort from
 * PeeringSettings, the socket factory, the task statics and the caller's logger.
 */
using Dorroza.Communication.Peer.Sockets;
using Dorroza.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Dorroza.Communication.Peer.Peering;

class PeerConnectionFactory : IPeerConnectionFactory
{
    private readonly PeeringSettings _settings;
    private readonly IPeerSocketFactory _socketFactory;
    private readonly ITaskStatics _taskStatics;

    public PeerConnectionFactory(PeeringSettings settings, IPeerSocketFactory socketFactory, ITaskStatics taskStatics)
    {
        _settings = settings;
        _socketFactory = socketFactory;
        _taskStatics = taskStatics;
    }

    /// <summary>
    /// RequestPort is read on each call, so a later change applies only to connections created
    /// after it.
    /// </summary>
    public IPeerConnection CreateConnection(int device, ILogger logger)
        => new PeerConnection(device, _settings.RequestPort, _socketFactory, _taskStatics, logger);
}
