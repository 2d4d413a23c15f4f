/*
 * Contract for creating an internal peer from a device record and a logger.
 */
using Dorroza.Devices;
using Microsoft.Extensions.Logging;

namespace Dorroza.Communication.Peer.Peering;

using Device = Dorroza.Devices.Device;

internal interface IPeerFactory
{
    IPeerInternal CreatePeer( Device device, ILogger logger );
}
