/*
 * Keeps an in-memory cache of Duration records, indexed both by Id and by Item, and keeps it in
 * step with the prediction repository and a remote source. InitializeAsync fills the cache from
 * the repository. RefreshDurationsAsync then pulls pages through the data pager: while no update
 * time is known it does a full load, and otherwise it adds or replaces records by Id. Every write
 * goes to the repository first and then to the cache, and every cache access is guarded by one
 * lock. Readers query by item, or by update time with optional paging, and PurgeDurationsAsync
 * drops soft-deleted records older than a cutoff.
 */
using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Data;
using Dorroza.Data.Site;
using Dorroza.Logging;
using Dorroza.Prediction.Persistence;
using Dorroza.Prediction.Site;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dorroza.Prediction.Durations;

internal class DurationService : IDurationService
{
    /// <summary>
    /// Number of records asked for in each remote page request.
    /// </summary>
    private const int PageSize = 1000;
    private readonly IDataPager _dataPager;
    /// <summary>
    /// Both indexes hold the same Duration instances, and only AddDurationToCache and
    /// RemoveDurationFromCache change them, so the two stay consistent.
    /// </summary>
    private readonly Dictionary<Guid, Duration> _durationsById;
    private readonly Dictionary<Guid, List<Duration>> _durationsByItem;
    /// <summary>
    /// Update time of the last processed page. Null means nothing is loaded, which makes the next
    /// refresh a full load and makes readers get empty results.
    /// </summary>
    private DateTimeOffset? _lastUpdated;
    /// <summary>
    /// Guards both dictionaries. EnterScope returns a scope whose disposal releases the lock, so
    /// each using block marks a critical section.
    /// </summary>
    private readonly Lock _lockObject;
    private readonly ILogger _logger;
    private readonly INotificationService _notificationService;
    private readonly IRemoteDurationProvider _remoteProvider;
    private readonly IPredictionRepository _repository;

    public DurationService(IPredictionRepository repository, IRemoteDurationProvider remoteProvider, INotificationService notificationService,
        IDataPager dataPager, ILogger<DurationService> logger)
    {
        _dataPager = dataPager;
        _durationsById = new Dictionary<Guid, Duration>();
        _durationsByItem = new Dictionary<Guid, List<Duration>>();
        _lockObject = new Lock();
        _logger = logger;
        _notificationService = notificationService;
        _remoteProvider = remoteProvider;
        _repository = repository;
    }

    #region IDurationService Members

    /// <summary>
    ///     Returns a list of <see cref="Duration" /> records.
    /// </summary>
    /// <param name="request">Paged request</param>
    /// <returns>All known Durations.</returns>
    public RecordsWithTime<Duration> GetDurations(PagedRequest request)
    {
        // Gathers every record updated after UpdatedSince. Slicing applies only when that set
        // holds at least PageSize records; a smaller set is returned whole with the cache's own
        // time, whatever Page is asked for.
        var results = GetDurations(request.UpdatedSince);
        if (results.Records.Count >= request.PageSize)
        {
            // Sorting by Updated, then Item, then Step gives Skip and Take a fixed order to slice.
            // Example: 2500 matches, PageSize 1000, Page 3 skips 2000 records and takes the last
            // 500.
            List<Duration> records = results.Records
                .OrderBy(i => i.Updated)
                .ThenBy(i => i.Item)
                .ThenBy(i => i.Step)
                .Skip((request.Page - 1) * request.PageSize)
                .Take(request.PageSize)
                .ToList();
            // The returned time is the Updated value of the last record on this page, or null when
            // the page lies past the end.
            DateTimeOffset? lastUpdated = records.Count > 0 ? records[^1].Updated : null;

            return new RecordsWithTime<Duration>(records, lastUpdated);
        }

        return results;
    }

    public RecordsWithTime<Duration> GetDurations(DateTimeOffset? updatedSince)
    {
        if (_lastUpdated == null)
        {
            // Nothing is cached yet, so the result is empty and carries no time.
            return new RecordsWithTime<Duration>(new List<Duration>(), null);
        }

        // The caller is already newer than the cache, so it gets no records but still gets the
        // cache time. A null updatedSince makes this comparison false and falls through.
        if (_lastUpdated < updatedSince)
        {
            return new RecordsWithTime<Duration>(new List<Duration>(), _lastUpdated);
        }

        using Lock.Scope _ = _lockObject.EnterScope();

        // Uses a strict greater-than, and a null updatedSince matches everything. Soft-deleted
        // records are included, and the time is the cache watermark, not the newest record.
        return new RecordsWithTime<Duration>(
            _durationsById.Values.Where(i => updatedSince == null || i.Updated > updatedSince).ToList(),
            _lastUpdated.Value);
    }

    /// <summary>
    ///     Returns a list of <see cref="StepDuration" />s for the given <paramref name="item" />.
    /// </summary>
    /// <param name="item">Item.</param>
    /// <returns>Predicted durations for all steps of this item.</returns>
    public StepDuration[] GetDurations(Guid item)
    {
        using Lock.Scope _ = _lockObject.EnterScope();

        if (_durationsByItem.TryGetValue(item, out List<Duration>? durations))
        {
            // Only records that have no DeletedTime and are Effective become StepDurations. An
            // unknown item yields an empty array.
            return durations.Where(x => x.DeletedTime == null && x.Effective)
                .Select(i => new StepDuration(i.Step, i.Predicted))
                .ToArray();
        }

        return [];
    }

    /// <summary>
    ///     Initializes the Duration Service from the data repository.
    /// </summary>
    public async Task InitializeAsync(CancellationToken cancellationToken)
    {
        // A null persisted time means no refresh was ever recorded, so the cache stays empty and
        // the next refresh does a full load.
        _lastUpdated = await _repository.GetDurationsLastUpdatedAsync(cancellationToken);

        if (_lastUpdated != null)
        {
            List<Duration> durations = await _repository.GetDurationsAsync(cancellationToken);

            using Lock.Scope _ = _lockObject.EnterScope();

            // AddDurationToCache uses Dictionary.Add, so the repository list must not repeat an Id
            // and the cache must be empty here.
            foreach (Duration duration in durations)
            {
                AddDurationToCache(duration);
            }
        }
    }

    /// <summary>
    ///     Updates all durations from a remote service.
    /// </summary>
    /// <returns>True if there were any updates, false otherwise.</returns>
    public async Task<bool> RefreshDurationsAsync(RefreshContext context, CancellationToken cancellationToken)
    {
        // With no known update time every remote record is treated as new. Otherwise each record
        // is matched against the cache by Id.
        if (_lastUpdated == null)
            return await LoadRemoteDurationsAsync(context, cancellationToken);

        return await UpdateRemoteDurationsAsync(context, cancellationToken);
    }

    /// <summary>
    ///     Resets the instance.
    /// </summary>
    public void Reset()
    {
        using Lock.Scope _ = _lockObject.EnterScope();

        // Clears only the memory cache. The repository is left untouched, and the null time makes
        // the next refresh a full load.
        _durationsById.Clear();
        _durationsByItem.Clear();
        _lastUpdated = null;
    }

    #endregion

    /// <summary>
    ///     Adds a new <see cref="Duration" /> object.
    /// </summary>
    /// <param name="duration">Duration object.</param>
    /// <returns>Task.</returns>
    private async Task AddDurationAsync(Duration duration, CancellationToken cancellationToken)
    {
        _logger.LogDebug("Adding new duration.");

        // The repository is written before the cache, so if this call throws, the cache is left
        // unchanged.
        await _repository.AddDurationAsync(duration, cancellationToken);

        using Lock.Scope _ = _lockObject.EnterScope();

        AddDurationToCache(duration);
    }

    private void AddDurationToCache(Duration duration)
    {
        // Add throws on an Id that is already present, which is why updates remove the old entry
        // first.
        _durationsById.Add(duration.Id, duration);

        if (!_durationsByItem.TryGetValue(duration.Item, out List<Duration>? durations))
        {
            durations = [];
            _durationsByItem.Add(duration.Item, durations);
        }

        durations.Add(duration);
    }

    private async Task<bool> GetAndProcessDurationsAsync(RefreshContext context, Func<Duration[], DateTimeOffset, Task> processAsync, CancellationToken cancellationToken)
    {
        // The paging starts from the current _lastUpdated, fetches each page through the remote
        // provider, and hands each page with its time to processAsync. The pager's result is
        // returned as is.
        return await _dataPager.PageAsync(_lastUpdated, PageSize,
                       async r => await _remoteProvider.GetDurationsAsync(r, context, cancellationToken),
                       async (r, l) =>
                       { 
                           await processAsync(r, l);
                       });
    }

    private async Task<bool> LoadRemoteDurationsAsync(RefreshContext context, CancellationToken cancellationToken)
    {
        _logger.LogDebug("Loading durations from remote.");

        var changed = false;

        var result = await GetAndProcessDurationsAsync(context,
            async (durations, lastUpdated) =>
            {
                foreach (Duration d in durations)
                {
                    // The full-load path adds every received record without checking whether its
                    // Id is already cached.
                    await AddDurationAsync(d, cancellationToken);
                    changed = true;
                }
                // The time is stored after the page's records, so the persisted time never runs
                // ahead of the stored records.
                await _repository.SetDurationsLastUpdatedAsync(lastUpdated);
                _lastUpdated = lastUpdated;
            }, cancellationToken);

        if (changed)
        {
            // IsLeader is nullable, so only an explicit true broadcasts. Null or false stays
            // silent.
            if (context.IsLeader == true)
                ReportChanges();
        }

        return result;
    }

    private void RemoveDurationFromCache(Duration existingDuration)
    {
        // The item list is touched only when the Id was actually present. Lists that become empty
        // are dropped, so _durationsByItem never holds an empty entry.
        if (_durationsById.Remove(existingDuration.Id) &&
            _durationsByItem.TryGetValue(existingDuration.Item, out List<Duration>? durations))
        {
            durations.Remove(existingDuration);

            if (durations.Count == 0)
                _durationsByItem.Remove(existingDuration.Item);
        }
    }

    private void ReportChanges()
    {
        var message = new DurationsChangedMessage();
        _notificationService.Broadcast(message);
    }

    /// <summary>
    ///     Updates an existing <see cref="Duration" /> object.
    /// </summary>
    /// <param name="existingDuration">Previous Duration object.</param>
    /// <param name="newDuration">New Duration object.</param>
    private async Task UpdateDurationAsync(Duration existingDuration, Duration newDuration, CancellationToken cancellationToken)
    {
        _logger.LogDebug("Updating duration.");

        // The remove and re-add happen under one lock, so readers never see the Id missing in
        // between.
        await _repository.UpdateDurationAsync(newDuration, cancellationToken);

        using Lock.Scope _ = _lockObject.EnterScope();

        RemoveDurationFromCache(existingDuration);
        AddDurationToCache(newDuration);
    }

    private async Task<bool> UpdateRemoteDurationsAsync(RefreshContext context, CancellationToken cancellationToken)
    {
        _logger.LogDebug("Updating durations from remote.");

        var changed = false;
        bool result = await GetAndProcessDurationsAsync(context,
            async (durations, lastUpdated) => {
                foreach (Duration d in durations)
                {
                    Duration? existingDuration;

                    // The lock is held only for the lookup and not across the awaits that follow.
                    using (Lock.Scope _ = _lockObject.EnterScope())
                    {
                        _durationsById.TryGetValue(d.Id, out existingDuration);
                    }

                    // An unknown Id is added and a known one is replaced. Either way, changed is
                    // set.
                    if (existingDuration == null)
                    {
                        await AddDurationAsync(d, cancellationToken);
                        changed = true;
                    }
                    else
                    {
                        await UpdateDurationAsync(existingDuration, d, cancellationToken);
                        changed = true;
                    }
                }
                await _repository.SetDurationsLastUpdatedAsync(lastUpdated);
                _lastUpdated = lastUpdated;
            }, cancellationToken);

        if (changed)
        {
            if (context.IsLeader == true)
                ReportChanges();
        }

        return result;
    }

    public async Task PurgeDurationsAsync(DateTimeOffset deletedBefore, CancellationToken cancellationToken)
    {
        Duration[] toDelete;

        using (Lock.Scope _ = _lockObject.EnterScope())
        {
            // A null DeletedTime compares false, so only soft-deleted records older than the
            // cutoff are taken. The snapshot is made under the lock.
            toDelete = _durationsById.Values.Where(i => i.DeletedTime < deletedBefore).ToArray();
        }

        foreach (Duration duration in toDelete)
        {
            // Each record is deleted from the repository before it leaves the cache. An exception
            // stops the loop and leaves the remaining records in both.
            await _repository.DeleteDurationAsync(duration.Id, cancellationToken);
            using (Lock.Scope _ = _lockObject.EnterScope())
            {
                RemoveDurationFromCache(duration);
            }
        }
    }
}
