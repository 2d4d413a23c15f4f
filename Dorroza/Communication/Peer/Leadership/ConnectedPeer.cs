/*
 * Holds a connected peer's device number and the version it runs.
 */
namespace Dorroza.Communication.Peer.Leadership;

internal class ConnectedPeer(int device, Version version)
{
    internal int Device { get; } = device;
    internal Version Version { get; } = version;
}
