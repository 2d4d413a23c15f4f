/*
 * Keeps an in-memory cache of locally stored applications and keeps it in step with a remote
 * provider. InitializeAsync fills the cache from the repository and deletes any record whose
 * recomputed verification hash no longer matches. SetApplicationsAsync drops cached records whose
 * ids are absent from the given set and queues the ids it has no record for, then raises
 * RefreshNeeded. RefreshApplicationsAsync asks the remote provider for records changed since each
 * cached Updated value, plus the queued ids. It then adds or updates records, persists them, and
 * raises ApplicationsChanged. Lookup methods read only the cache.
 */
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Data;
using Dorroza.Encryption;
using Dorroza.Integrations.Site;
using Dorroza.Persistence.System;
using Microsoft.Extensions.Logging;

namespace Dorroza.Integrations;

using Application = Dorroza.Persistence.System.Application;

internal class ApplicationService : IApplicationServiceInternal
{
  private readonly IApplicationTranslator _applicationTranslator;
    private readonly List<Application> _applications;
    private readonly IHasher _hasher;
    private bool _isLoaded;
    private readonly ILogger _logger;
    /// <summary>
    /// Ids from SetApplicationsAsync that have no cached record yet; they stay queued until a
    /// remote fetch returns a non-null result.
    /// </summary>
    private readonly HashSet<Guid> _neededApplications;
    private readonly INotificationService _notificationService;
    private readonly IRemoteApplicationProvider _remoteProvider;
    private readonly ISystemRepository _repository;

    public ApplicationService(
        ISystemRepository repository,
        IRemoteApplicationProvider remoteProvider,
        IApplicationTranslator applicationTranslator,
        IHasher hasher,
        INotificationService notificationService,
        ILogger<ApplicationService> logger)
    {
      _applicationTranslator = applicationTranslator;
      _applications = [];
      _hasher = hasher;
      _logger = logger;
      _neededApplications = [];
      _notificationService = notificationService;
      _remoteProvider = remoteProvider;
      _repository = repository;
    }

    internal int ApplicationCount => _applications.Count;

    public bool IsLoaded => _isLoaded;

    internal int NeededApplicationCount => _neededApplications.Count;

    public event Action? ApplicationsChanged;

    public event Action? Loaded;

    public event Action? RefreshNeeded;

    public Site.Application? GetApplication(string accessKey, string accessSecret)
    {
      // Only enabled, non-deleted records match, and the first match in list order wins. The
      // secret is checked through the hasher rather than by equality, and a record with an empty
      // stored secret never matches.
      var local = _applications.FirstOrDefault(i => 
          i.ApiAccessKey == accessKey && !i.IsDeleted && i.IsEnabled);
      if (local is not null && !string.IsNullOrEmpty(local.ApiAccessSecret) &&
          _hasher.Verify(accessSecret, local.ApiAccessSecret))
      {
        return _applicationTranslator.ToRemote(local);
      }

      return null;
    }

    public IReadOnlyList<Site.Application> GetApplications()
    {
      return _applications
          .Where(i => !i.IsDeleted && i.IsEnabled)
          .Select(_applicationTranslator.ToRemote)
          .ToList();
    }

    /// <summary>
    /// Returns listed records that the caller lacks or has stale. With a record (A, 10:00), a local
    /// A updated at 10:05 is returned and one still at 10:00 is not; a null Updated always returns
    /// it. Deleted records are not filtered out here. Duplicate ids in records make ToDictionary
    /// throw.
    /// </summary>
    public Site.Application[] GetApplications(RecordIdAndUpdated[] records)
    {
      var lookup = records.ToDictionary(i => i.Id, i => i.Updated);
      return _applications
          .Where(application =>
            lookup.TryGetValue(application.Id, out var value) && (value == null || application.Updated > value))
          .Select(_applicationTranslator.ToRemote)
          .ToArray();
    }

    public async Task InitializeAsync(CancellationToken cancellationToken)
    {
      // Load in all local applications.
      var list = await _repository.GetApplicationsAsync(cancellationToken);
      foreach (var application in list)
      {
        // A mismatch means the stored fields no longer produce the stored hash, so the row is
        // removed from the repository and never cached.
        if (application.GenerateVerificationHash() != application.Verification)
        {
          _logger.LogError("Ignoring externally modified {Application} application.", application.Name);
          await _repository.DeleteApplicationAsync(application.Id, cancellationToken);
        }
        else
        {
          _applications.Add(application);
        }
      }

      // Raised even when the repository returned nothing.
      OnLoaded();
    }

    public async Task<bool> RefreshApplicationsAsync(RefreshContext context, CancellationToken cancellationToken)
    {
      var remoteApplications = await GetApplicationsAsync(context, cancellationToken);
      // Null signals a failed fetch: the cache and the queued ids are left untouched.
      if (remoteApplications is null)
      {
        return false;
      }

      var localApplicationLookup = _applications.ToDictionary(i => i.Id);
      var changed = false;
      foreach (var remoteApplication in remoteApplications)
      {
        // A known record is updated even when the remote copy is marked deleted. Any returned
        // known record counts as a change, whether or not its fields differ. Unknown records that
        // are already deleted are skipped.
        if (localApplicationLookup.TryGetValue(remoteApplication.Id, out var localApplication))
        {
          await UpdateApplicationAsync(remoteApplication, localApplication, cancellationToken);
          changed = true;
        }
        else if (!remoteApplication.IsDeleted)
        {
          await AddApplicationAsync(remoteApplication, cancellationToken);
          changed = true;
        }
      }

      if (changed)
      {
        ReportChanges(context.IsLeader);
      }

      return true;
    }

    public async Task SetApplicationsAsync(Guid[] ids)
    {
      var lookup = ids.ToHashSet();
      // Walks backwards so RemoveAt does not shift entries not yet visited. Matched ids are
      // removed from lookup, leaving only ids with no cached record.
      for (var index = _applications.Count - 1; index >= 0; index--)
      {
        var existingApplication = _applications[index];
        if (lookup.Contains(existingApplication.Id))
        {
          lookup.Remove(existingApplication.Id);
          continue;
        }

        _logger.LogDebug("Deleting application {Application} that an integration no longer exists for.",
            existingApplication.Id);
        _applications.RemoveAt(index);
        await _repository.DeleteApplicationAsync(existingApplication.Id, CancellationToken.None);
      }

      if (lookup.Count > 0)
      {
        foreach (var remainingId in lookup)
        {
          // Listeners to RefreshNeeded are expected to start a refresh, which will request these
          // ids.
          _neededApplications.Add(remainingId);
        }
        RefreshNeeded?.Invoke();
      }
    }

    public async Task TerminateAsync()
    {
      await _repository.TerminateAsync();
    }

    private async Task AddApplicationAsync(Site.Application remoteApplication, CancellationToken cancellationToken)
    {
      var localApplication = _applicationTranslator.ToLocal(remoteApplication);
      // The hash is computed after translation so the next InitializeAsync accepts this record.
      localApplication.Verification = localApplication.GenerateVerificationHash();
      await _repository.AddApplicationAsync(localApplication, cancellationToken);
      _applications.Add(localApplication);
    }

    private void ApplyUpdates(Site.Application remoteApplication, Application localApplication)
    {
      _applicationTranslator.Update(localApplication, remoteApplication);
      // Must follow Update, because the hash covers the fields just copied.
      localApplication.Verification = localApplication.GenerateVerificationHash();
    }

    private async Task<IEnumerable<Site.Application>?> GetApplicationsAsync(RefreshContext context,
        CancellationToken cancellationToken)
    {
      var lookups = new List<RecordIdAndUpdated>();
      var applications = new HashSet<Guid>();
      foreach (var application in _applications.Where(i => !i.IsDeleted))
      {
        lookups.Add(new RecordIdAndUpdated(application.Id, application.Updated));
        applications.Add(application.Id);
      }

      // Queued ids already cached are skipped; a null Updated asks the remote for the whole
      // record.
      foreach (var neededApplication in _neededApplications.Where(i => !applications.Contains(i)))
      {
        lookups.Add(new RecordIdAndUpdated(neededApplication, null));
      }

      // With nothing to ask for, the remote is not called and the refresh reports success with no
      // changes.
      if (lookups.Count == 0)
      {
        return [];
      }

      var remoteApplications = await _remoteProvider.GetApplicationsAsync(
          lookups.ToArray(), context, cancellationToken);
      if (remoteApplications is not null)
      {
        // Cleared only on success, so a failed fetch requests the same ids again next time.
        _neededApplications.Clear();
      }
      return remoteApplications;
    }

    private void OnLoaded()
    {
      _isLoaded = true;
      Loaded?.Invoke();
    }

    private void ReportChanges(bool? isLeader)
    {
      ApplicationsChanged?.Invoke();
      // Only an explicit true broadcasts to peers; null or false raise just the local event.
      if (isLeader == true)
      {
        var message = new ApplicationsChangedMessage();
        _notificationService.Broadcast(message);
      }
    }

    private async Task UpdateApplicationAsync(Site.Application remoteApplication, Application localApplication,
        CancellationToken cancellationToken)
    {
      _logger.LogDebug("Updating {Application} application from remote.", localApplication.Name);
      ApplyUpdates(remoteApplication, localApplication);
      await _repository.UpdateApplicationAsync(localApplication, cancellationToken);
    }
}
