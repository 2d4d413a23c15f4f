using Dorroza.Devices;
using Microsoft.Extensions.Logging;

namespace Dorroza.Communication.Peer.Peering;

/// <summary>
/// Creates the peer object for a configured device.
/// </summary>
internal interface IPeerFactory
{
    IPeerInternal CreatePeer( Device device, ILogger logger );
}
