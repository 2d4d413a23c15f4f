using System;
using System.Net;

namespace Dorroza.Communication.Peer.Discovery;

/// <summary>
/// A peer that has been discovered.
/// </summary>
/// <param name="address">IP address.</param>
/// <param name="site">Site identifier.</param>
/// <param name="device">Device number.</param>
internal class DiscoveredPeer(IPAddress address, Guid site, int device)
{
    internal IPAddress Address { get; } = address;
    /// <summary>
    /// Read from a single byte of the packet, so it is always between 0 and 255.
    /// </summary>
    internal int Device { get; } = device;
    internal Guid Site { get; } = site;
}
