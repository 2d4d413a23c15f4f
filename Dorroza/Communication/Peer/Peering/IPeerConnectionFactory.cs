/*
 * Contract for creating a connection for a device number with a given logger.
 */
using Microsoft.Extensions.Logging;

namespace Dorroza.Communication.Peer.Peering;

internal interface IPeerConnectionFactory
{
    IPeerConnection CreateConnection( int device, ILogger logger );
}
