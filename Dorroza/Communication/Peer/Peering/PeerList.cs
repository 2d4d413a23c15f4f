/*
 * Holds the peers keyed by device number behind a single lock. Each query copies the matching
 * peers into a new list while it holds the lock, so callers iterate a snapshot that later adds and
 * removes do not change. PeerAdded and PeerRemoved are raised after the lock is released, so their
 * handlers never run while it is held.
 */
namespace Dorroza.Communication.Peer.Peering;

internal class PeerList : IPeerList
{
    private readonly Lock _lockObject = new Lock();

    private readonly Dictionary<int, IPeerInternal> _peers = new Dictionary<int, IPeerInternal>();

    public IReadOnlyList<IPeerInternal> All
    {
        get
        {
            using (_lockObject.EnterScope())
            {
                return [.. _peers.Values];
            }
        }
    }

    /// <summary>
    /// An empty list counts as all connected.
    /// </summary>
    public bool AreAllConnected
    {
        get
        {
            using (_lockObject.EnterScope())
            {
                foreach (var peer in _peers.Values)
                {
                    if (peer.ConnectionStatus != ConnectionStatus.Connected)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
    }

    /// <summary>
    /// Follows the same snapshot rule through GetStatus.
    /// </summary>
    public IReadOnlyList<IPeerInternal> Connected => GetStatus(ConnectionStatus.Connected);

    public IReadOnlyList<IPeerInternal> CanConnect
    {
        get
        {
            using (_lockObject.EnterScope())
            {
                var list = new List<IPeerInternal>();
                // The lock guards only the collection; CanConnect and the other peer properties
                // are read as they stand at the moment of the copy.
                list.AddRange(_peers.Values.Where(i => i.CanConnect));
                return list;
            }
        }
    }

    public IReadOnlyList<IPeerInternal> CanHeartbeat
    {
        get
        {
            using (_lockObject.EnterScope())
            {
                var list = new List<IPeerInternal>();
                list.AddRange(_peers.Values.Where(i => i.CanHeartbeat));
                return list;
            }
        }
    }

    public int Count
    {
        get
        {
            using (_lockObject.EnterScope())
            {
                return _peers.Count;
            }
        }
    }

    public event Action<IPeerInternal>? PeerAdded;
    public event Action<IPeerInternal>? PeerRemoved;

    public void Add(IPeerInternal peer)
    {
        using (_lockObject.EnterScope())
        {
            // Dictionary.Add throws if the device number is already present, and PeerAdded is then
            // not raised.
            _peers.Add(peer.Device, peer);
        }

        PeerAdded?.Invoke(peer);
    }

    public IPeerInternal? Get(int device)
    {
        using (_lockObject.EnterScope())
        {
            _peers.TryGetValue(device, out var peer);
            return peer;
        }
    }

    public IReadOnlyList<IPeerInternal> GetByIPAddressSettings(int ipAddressSettingsNumber)
    {
        using (_lockObject.EnterScope())
        {
            var list = new List<IPeerInternal>();
            // Matches on each peer's IPAddressSettings number; an empty list means no peer uses
            // that setting.
            list.AddRange(_peers.Values.Where(i => i.IPAddressSettings == ipAddressSettingsNumber));
            return list;
        }
    }

    public void Remove(int number)
    {
        IPeerInternal? peer;

        using (_lockObject.EnterScope())
        {
            // Removing a number that is not present leaves peer null, so no event fires.
            _peers.Remove(number, out peer);
        }

        if (peer != null)
        {
            PeerRemoved?.Invoke(peer);
        }
    }

    private IReadOnlyList<IPeerInternal> GetStatus(ConnectionStatus status)
    {
        using (_lockObject.EnterScope())
        {
            var list = new List<IPeerInternal>();
            list.AddRange(_peers.Values.Where(i => i.ConnectionStatus == status));
            return list;
        }
    }
}
