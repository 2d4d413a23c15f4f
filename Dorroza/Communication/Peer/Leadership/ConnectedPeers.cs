/*
 * Thread-safe registry of connected peers keyed by device number, where every member takes the
 * same lock before touching the dictionary.
 */
namespace Dorroza.Communication.Peer.Leadership;

internal class ConnectedPeers : IConnectedPeers
{
    private readonly Lock _lockObject = new();
    private readonly Dictionary<int, ConnectedPeer> _peers = [];

    public Version? MaxVersion
    {
        get
        {
            using var scope = _lockObject.EnterScope();
            // No peers means no known version, so callers get null instead of a comparison result.
            if (_peers.Count == 0)
            {
                return null;
            }

            return _peers.Values.Max(i => i.Version);
        }
    }

    public int Count
    {
        get
        {
            using var scope = _lockObject.EnterScope();
            return _peers.Count;
        }
    }

    public IReadOnlyCollection<int> Devices
    {
        get
        {
            using var scope = _lockObject.EnterScope();
            return _peers.Keys;
        }
    }

    public void Add(ConnectedPeer peer)
    {
        using var scope = _lockObject.EnterScope();
        // Dictionary.Add throws if a peer with the same device number is already registered, so a
        // device has to be removed before it can be added again.
        _peers.Add(peer.Device, peer);
    }

    public ConnectedPeer? Get(int device)
    {
        using var scope = _lockObject.EnterScope();
        _peers.TryGetValue(device, out var peer);
        return peer;
    }

    public void Remove(int device)
    {
        using var scope = _lockObject.EnterScope();
        _peers.Remove(device);
    }

    public void RemoveAll()
    {
        using var scope = _lockObject.EnterScope();
        _peers.Clear();
    }
}
