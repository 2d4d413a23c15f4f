
/*
 * Holds one day part's number, start and optional end times, a sync time, and a table of
 * per-station metrics keyed by station number. Station metrics are created through the factory the
 * first time a station is asked for, and are then reused. The station table is the only state read
 * and written under the lock. The constructor and End both set SyncTime to the time the data was
 * received, not the time the day part started or ended.
 */
namespace Dorroza.State;

internal class DayPart : IDayPartInternal
{
    public DayPart(Guid id,
                   int number,
                   DateTimeOffset started,
                   DateTimeOffset received,
                   IStationMetricsFactory stationMetricsFactory)
    {
        _id = id;
        _lockObject = new();
        _number = number;
        _started = started;
        _stationMetrics = new();
        _stationMetricsFactory = stationMetricsFactory;
        _syncTime = received;
    }

    /// <summary>
    /// The state-object view maps Created to the start time and Completed to the end time, which
    /// stays null until End is called.
    /// </summary>
    DateTimeOffset? IStateObject.Completed => _ended;
    DateTimeOffset IStateObject.Created => _started;
    private DateTimeOffset? _ended;
    private readonly Guid _id;
    private readonly Lock _lockObject;
    private readonly int _number;
    private readonly DateTimeOffset _started;
    private readonly Dictionary<int, IStationMetricsInternal> _stationMetrics;
    private readonly IStationMetricsFactory _stationMetricsFactory;
    private DateTimeOffset _syncTime;

    public DateTimeOffset? Ended => _ended;
    public Guid Id => _id;
    public int Number => _number;
    public DateTimeOffset Started => _started;

    public IReadOnlyList<IStationMetrics> StationMetrics
    {
        get
        {
            using (_lockObject.EnterScope())
            {
                // The list is copied while the lock is held, so callers can enumerate it freely;
                // placeholder entries stay stored in the table but are left out of this list.
                return _stationMetrics.Values.Where(i => !i.IsPlaceholder).ToList();
            }
        }
    }

    public DateTimeOffset SyncTime => _syncTime;

    public void End(DateTimeOffset ended,
                    DateTimeOffset received)
    {
        _ended = ended;
        _syncTime = received;
    }

    public IStationMetrics GetStationMetrics(int station)
    {
        return GetStationMetricsInternal(station);
    }

    /// <summary>
    /// The lookup and insert share one lock, so two threads asking for a new station get the same
    /// instance and Add never sees a duplicate key. For example, the first call for station 5
    /// creates and stores metrics, and every later call for station 5 returns that same object.
    /// </summary>
    public IStationMetricsInternal GetStationMetricsInternal(int station)
    {
        using (_lockObject.EnterScope())
        {
            if (!_stationMetrics.TryGetValue(station,
                                             out var stationMetrics))
            {
                stationMetrics = _stationMetricsFactory.Create(station);
                _stationMetrics.Add(station,
                                    stationMetrics);
            }

            return stationMetrics;
        }
    }
}
