/*
 * Hands out one backlog cache per station number, creating it on the first Get for that number and
 * returning the same instance afterwards. Dispose disposes every cache it made.
 */
using System.Collections.Concurrent;
using Dorroza.State;
using Dorroza.State.Changes;

namespace Dorroza.Shell.Stations.Make.Providers;

/// <summary>
/// Scoped per make station: single cache per queue.
/// </summary>
internal class MakeQueueBacklogCacheProvider : IMakeQueueBacklogCacheProvider
{
    private readonly IState _state;
    private readonly IOrderChangeNotifier _orderChangeNotifier;

    private readonly ConcurrentDictionary<int, IMakeQueueBacklogCache> _caches = new();

    public MakeQueueBacklogCacheProvider(IState state, IOrderChangeNotifier orderChangeNotifier)
    {
        _state = state;
        _orderChangeNotifier = orderChangeNotifier;
    }

    public IMakeQueueBacklogCache Get(int station) => _caches.GetOrAdd(
        station,
        stationNumber => new MakeQueueBacklogCache(_state, _orderChangeNotifier, stationNumber));

    public void Dispose()
    {
        foreach (var cache in _caches.Values)
        {
            cache.Dispose();
        }

        // Clearing after disposal means a later Get builds a fresh cache instead of returning a
        // disposed one.
        _caches.Clear();
    }
}
