/*
 * Keeps a concurrent map of per-item filter records keyed by Guid and summarizes it into counts
 * per configured destination, an in-progress total and the set of starting characters. Derived
 * classes turn their item type T into records through CreateItem and UpdateItem, and feed changes
 * in through AddOrUpdateItem and RemoveItem, both of which raise Changed. The destination list is
 * built once in the constructor from the station's settings, so Get only fills counts into those
 * preset destination objects.
 */
namespace Dorroza.Shell.Providers;

using Station = Dorroza.Settings.Site.Station;
using System.Collections.Concurrent;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.State;

internal abstract class FiltersProviderBase<T> : IFiltersProvider, IDisposable
{
    private readonly ISettingsService _settingsService;
    /// <summary>
    /// Records keyed by item id; the concurrent dictionary lets Get enumerate values while derived
    /// classes add or remove entries.
    /// </summary>
    protected readonly ConcurrentDictionary<Guid, FiltersProviderRecord> _items;

    /// <inheritdoc />
    public abstract void Dispose();

    /// <inheritdoc />
    public event Action? Changed;

    /// <summary>
    /// Keyed by destination number; holds only destinations listed in the station's
    /// DestinationFilters, and stays empty if the station or its filters are missing.
    /// </summary>
    protected readonly Dictionary<int, FiltersDestination> _destinations = [];

    public FiltersProviderBase(ISettingsService settingsService, int station)
    {
        _settingsService = settingsService;
        _items = [];
        InitializeDestinations(station);
    }

    /// <summary>
    /// InProgressCount and AllCount always cover every record, while destination counts and
    /// StartsWith honour inProgressOnly. Example: two in-progress records for destination 5 and one
    /// idle record for destination 7; Get(true) gives destination 5 count 2, destination 7 count 0,
    /// InProgressCount 2, AllCount 3.
    /// </summary>
    public FiltersCounts Get(bool inProgressOnly)
    {
        Dictionary<int, int> temp = [];
        HashSet<char> startsWith = [];
        int inProgressCount = 0;
        foreach (FiltersProviderRecord item in _items.Values)
        {
            if (item.InProgress)
            {
                inProgressCount++;
            }
            if (inProgressOnly && !item.InProgress)
            {
                continue;
            }
            if (item.Destination.HasValue)
            {
                // Destinations not present in _destinations are tallied here but never reported.
                temp[item.Destination.Value] = temp.GetValueOrDefault(item.Destination.Value) + 1;
            }
            if (!startsWith.Contains(item.StartsWith))
            {
                startsWith.Add(item.StartsWith);
            }
        }
        foreach (FiltersDestination destination in _destinations.Values)
        {
            // Every configured destination is overwritten, so ones with no records drop back to 0;
            // the returned list shares these same objects, so a later Get changes counts earlier
            // callers hold.
            destination.Count = temp.GetValueOrDefault(destination.Number);
        }
        return new FiltersCounts
        {
            Destinations = [.. _destinations.Values],
            AllCount = _items.Count,
            InProgressCount = inProgressCount,
            StartsWith = [.. startsWith]
        };
    }

    /// <summary>
    /// Replaces an existing record through UpdateItem or builds one through CreateItem, then raises
    /// Changed even if nothing differed.
    /// </summary>
    protected void AddOrUpdateItem(T item, Guid id)
    {
        if (_items.TryGetValue(id, out FiltersProviderRecord? existing))
        {
            _items[id] = UpdateItem(existing, item);
        }
        else
        {
            FiltersProviderRecord filtersItem = CreateItem(item);
            _items[id] = filtersItem;
        }
        Notify();
    }

    /// <summary>
    /// Changed is raised only when a record was actually removed.
    /// </summary>
    protected void RemoveItem(Guid id)
    {
        if (_items.TryRemove(id, out _))
        {
            Notify();
        }
    }

    protected abstract FiltersProviderRecord CreateItem(T item);
    protected abstract FiltersProviderRecord UpdateItem(FiltersProviderRecord existing, T item);

    protected void Notify()
    {
        Changed?.Invoke();
    }

    private void InitializeDestinations(int station)
    {
        Station? stationConfig = _settingsService.GetStation(station, false);
        if (stationConfig is null || stationConfig.DestinationFilters is null)
            return;
        // Destinations are visited in name order, so they are added to _destinations in that
        // order.
        List<Destination> destinations = [.. _settingsService.GetDestinations().OrderBy(i => i.Name)];
        foreach (Destination destination in destinations)
        {
            if (stationConfig.DestinationFilters.Contains(destination.Number))
            {
                _destinations[destination.Number] = new FiltersDestination(destination.Number, destination.Name, 0);
            }
        }
    }

    /// <summary>
    /// Mutable record: properties have setters, so UpdateItem can change an existing record or
    /// return a new one.
    /// </summary>
    protected sealed record FiltersProviderRecord(
        Guid id,
        bool inProgress,
        int? destination,
        char startsWith)
    {
        public Guid Id { get; set; } = id;
        public bool InProgress { get; set; } = inProgress;
        public int? Destination { get; set; } = destination;
        public char StartsWith { get; set; } = startsWith;
    }
}
