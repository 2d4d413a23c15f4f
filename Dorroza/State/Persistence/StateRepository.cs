/*
 * Stores and reads a per-device event log and a small key/value property table through Entity
 * Framework Core, creating a fresh context from the factory for every call so no tracked entities
 * are shared between methods. Events are turned into their stored EventInfo form by the event
 * converter on write and rebuilt on read with help from the command resolver. Each stored event is
 * identified by its device and a per-device sequence, which drives range requests, summaries and
 * the ignore flag. The offset and last-synchronized time are kept as round-trip "o" strings
 * through the shared property helpers.
 */
using Dorroza.Persistence;
using Dorroza.State.Commands;
using Dorroza.State.Eventing;
using Dorroza.State.Persistence.Conversion;
using Microsoft.EntityFrameworkCore;
using System.Linq;

namespace Dorroza.State.Persistence;

internal class StateRepository : Repository<StateDbContext>, IStateRepository
{
    #region Setup

    #region Fields

    /// <summary>
    /// Property-table key for the last synchronization time, written and read through the
    /// DateTimeOffset helpers.
    /// </summary>
    private const string LastSynchronizedKey = "LastSynchronized";

    /// <summary>
    /// Property-table key for the offset, which is formatted and parsed with the "o" pattern
    /// directly in the public methods.
    /// </summary>
    private const string OffsetKey = "Offset";

    private readonly ICommandResolver _commandResolver;

    private readonly IDbContextFactory<StateDbContext> _contextFactory;

    private readonly IEventConverter _eventConverter;

    #endregion

    #region Constructors

    public StateRepository(
        IDbContextFactory<StateDbContext> contextFactory,
        ICommandResolver commandResolver,
        IEventConverter eventConverter,
        IServiceProvider serviceProvider
        )
        : base(contextFactory, serviceProvider)
    {
        _commandResolver = commandResolver;
        _contextFactory = contextFactory;
        _eventConverter = eventConverter;
    }

    #endregion

    #endregion

    #region Public methods

    /// <summary>
    /// Converts the event first, then adds and saves it in its own short-lived context, so each
    /// call commits on its own.
    /// </summary>
    public void AddEvent(Event evt)
    {
        var eventInfo = _eventConverter.GetEventInfo(evt);

        using var context = _contextFactory.CreateDbContext();
        context.Events.Add(eventInfo);
        context.SaveChanges();
    }

    /// <summary>
    /// ExecuteDeleteAsync runs straight against the database without loading rows or calling
    /// SaveChanges; the two deletes are separate statements, so events are already gone if the
    /// property delete fails or is cancelled.
    /// </summary>
    public async Task DeleteAllStateAsync(CancellationToken cancellationToken)
    {
        using var context = _contextFactory.CreateDbContext();
        await context.Events.ExecuteDeleteAsync(cancellationToken);
        await context.Properties.ExecuteDeleteAsync(cancellationToken);
    }

    public async Task<HashSet<Guid>> DeleteEventsBeforeAsync(
        DateTimeOffset before,
        CancellationToken cancellationToken
        )
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        // The whole event table is loaded and the date filter runs in memory afterwards.
        var events = await context.Events.ToListAsync(cancellationToken);
        var eventsToRemove = new List<EventInfo>();
        var deletedObjectIds = new HashSet<Guid>();
        foreach (var i in events.Where(i => i.Created < before))
        {
            eventsToRemove.Add(i);
            // The set keeps each object id once, so an object with several removed events is
            // reported a single time.
            deletedObjectIds.Add(i.ObjectId);
        }

        context.Events.RemoveRange(eventsToRemove);
        await context.SaveChangesAsync(cancellationToken);

        return deletedObjectIds;
    }

    public List<DeviceSequence> GetDeviceSequences()
    {
        using var context = _contextFactory.CreateDbContext();
        // Gives the highest sequence seen per device; for example, device 3 holding sequences 1 to
        // 7 yields (3, 7), and devices with no stored events are absent.
        var sequences = context.Events
            .GroupBy(i => i.Device)
            .Select(i => new DeviceSequence(
                Device: i.Key,
                Sequence: i.Max(i => i.Sequence)
                ))
            .ToList();
        return sequences;
    }

    public async Task<List<Event>> GetEventsAsync(CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        // Rows come back in Id order and each one is converted through the event converter and
        // command resolver.
        var events = await context.Events
            .OrderBy(i => i.Id)
            .Select(i => _eventConverter.GetEvent(i, _commandResolver))
            .ToListAsync(cancellationToken);
        
        return events;
    }

    public async Task<List<Event>> GetEventsAsync(List<EventRequest> requests, int maxEvents, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        var events = new List<EventInfo>();
        // Each request reads its own device range; an empty request list yields an empty result.
        foreach (var request in requests)
        {
            var deviceEvents = await GetDeviceEventsAsync(context.Events, request.Device, request.FromSequence, request.Count, cancellationToken);
            events.AddRange(deviceEvents);
        }

        // The merged events from all devices are ordered by Id before the cap, so maxEvents limits
        // the combined result, not each device.
        var result = events
            .OrderBy(i => i.Id)
            .Take(maxEvents)
            .Select(i => _eventConverter.GetEvent(i, _commandResolver))
            .ToList();
        
        return result;
    }

    public async Task<List<DeviceEventSummary>> GetEventSummariesAsync(CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        // Reports, per device, the lowest sequence and the row count; a device holding sequences 4
        // to 9 gives starting sequence 4 and count 6.
        var summary = await context.Events
            .GroupBy(i => i.Device)
            .Select(i => new DeviceEventSummary(
                device: i.Key,
                startingSequence: i.Min(i => i.Sequence),
                count: i.Count()
                ))
            .ToListAsync(cancellationToken);
        return summary;
    }

    public async Task<List<EventIdentifier>> GetIgnoredEventsAsync(CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        // Returns only identifiers, sorted by device and then by sequence within each device.
        var events = await context.Events
            .Where(i => i.Ignored)
            .OrderBy(i => i.Device)
            .ThenBy(i => i.Sequence)
            .Select(i => new EventIdentifier(i.Device, i.Sequence))
            .ToListAsync(cancellationToken);
        return events;
    }

    public async Task<Event> GetLastEventAsync(CancellationToken cancellationToken = default)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        // Sorting happens in memory after loading every event; Id breaks ties between equal
        // Created values, and an empty table gives null.
        var events = await context.Events.ToListAsync(cancellationToken);
        var eventInfo = events.OrderBy(i => i.Created).ThenBy(i => i.Id).LastOrDefault();

        return eventInfo == null ? null : _eventConverter.GetEvent(eventInfo, _commandResolver);
    }

    public async Task<DateTimeOffset?> GetLastSynchronizedAsync(CancellationToken cancellationToken)
    {
        return await GetDateTimeOffsetValueAsync(LastSynchronizedKey, cancellationToken);
    }

    public async Task<DateTimeOffset?> GetOffsetAsync(CancellationToken cancellationToken)
    {
        var keyValuePair = await GetKeyValuePairAsync(OffsetKey, cancellationToken);

        // ParseExact with "o" matches the format SetOffsetAsync writes; the null provider means
        // the current culture is used.
        return keyValuePair == null
            ? null
            : DateTimeOffset.ParseExact(keyValuePair.Value, "o", null);
    }

    public async Task<bool> HasUnsupportedEvents(int minimumVersion, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        
        // True as soon as any stored event has a Version below the given minimum.
        return await context.Events.AnyAsync(i => i.Version < minimumVersion, cancellationToken);
    }

    /// <summary>
    /// Returns null when no event matches, false when it was already ignored, and true when this
    /// call set the flag.
    /// </summary>
    public async Task<bool?> IgnoreEventAsync(EventIdentifier eventId, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        // SingleOrDefaultAsync throws if more than one row shares the same device and sequence.
        var eventInfo = await context.Events.SingleOrDefaultAsync(i => i.Device == eventId.Device && i.Sequence == eventId.Sequence, cancellationToken);
        if (eventInfo == null)
        {
            return null;
        }

        if (eventInfo.Ignored)
        {
            return false;
        }

        // The entity is tracked by this context, so setting the flag and saving updates that row.
        eventInfo.Ignored = true;
        await context.SaveChangesAsync(cancellationToken);
        return true;
    }

    public async Task SetOffsetAsync(DateTimeOffset offset, CancellationToken cancellationToken)
    {
        await SetKeyValuePairAsync(OffsetKey, offset.ToString("o"), cancellationToken);
    }

    public async Task SetLastSynchronizedAsync(DateTimeOffset time, CancellationToken cancellationToken)
    {
        await SetDateTimeOffsetValueAsync(LastSynchronizedKey, time, cancellationToken);
    }

    #endregion

    #region Private methods

    private async Task<DateTimeOffset?> GetDateTimeOffsetValueAsync(string key, CancellationToken cancellationToken)
    {
        var keyValuePair = await GetKeyValuePairAsync(key, cancellationToken);

        // The stored value is written with the "o" format by SetDateTimeOffsetValueAsync, which
        // Parse reads back.
        return keyValuePair == null
            ? null
            : DateTimeOffset.Parse(keyValuePair.Value);
    }

    private static async Task<List<EventInfo>> GetDeviceEventsAsync(
        DbSet<EventInfo> events,
        int device,
        int fromSequence,
        int count,
        CancellationToken cancellationToken
        )
    {
        // The end is exclusive: fromSequence 5 and count 3 select sequences 5, 6 and 7, and a
        // count of 0 selects nothing.
        var endingSequence = fromSequence + count;
        return await events
            .Where(i => i.Device == device && i.Sequence >= fromSequence && i.Sequence < endingSequence)
            .ToListAsync(cancellationToken);
    }

    /// <summary>
    /// Yields null when the key is absent and throws if the key appears in more than one row.
    /// </summary>
    private async Task<KeyValuePair> GetKeyValuePairAsync(string key, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        return await context.Properties
            .SingleOrDefaultAsync(i => i.Key == key, cancellationToken);
    }

    private async Task SetDateTimeOffsetValueAsync(string key, DateTimeOffset value, CancellationToken cancellationToken)
    {
        await SetKeyValuePairAsync(key, value.ToString("o"), cancellationToken);
    }

    /// <summary>
    /// Acts as an upsert: a new row is added when the key is missing, otherwise the tracked row
    /// loaded in this same context has its value replaced before saving.
    /// </summary>
    private async Task SetKeyValuePairAsync(string key, string value, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        var keyValuePair = await context.Properties.SingleOrDefaultAsync(i => i.Key == key, cancellationToken);
        if (keyValuePair == null)
        {
            keyValuePair = new()
            {
                Key = key,
                Value = value,
            };
            context.Properties.Add(keyValuePair);
            await context.SaveChangesAsync(cancellationToken);
        }
        else
        {
            keyValuePair.Value = value;
            await context.SaveChangesAsync(cancellationToken);
        }
    }

    #endregion
}
