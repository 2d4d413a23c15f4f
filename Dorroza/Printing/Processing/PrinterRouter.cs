using Dorroza.Printing.Persistence;
using Dorroza.Printing.Processing.Notifications;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Logging;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;

namespace Dorroza.Printing.Processing;

/// <summary>
/// Manages printer rerouting, ensuring all processes have accurate and up-to-date routing information.
/// </summary>
internal sealed class PrinterRouter : IPrinterRouter
{
    /// <summary>
    /// Static, so every instance serialises the read-then-write of a rerouting record and never
    /// inserts the same source twice.
    /// </summary>
    private static readonly SemaphoreSlim _reroutingLock = new SemaphoreSlim(1, 1);

    private readonly ILogger _logger;
    private readonly INotificationService _notificationService;
    private readonly IPrintRepository _repository;
    private readonly ConcurrentDictionary<int, Rerouting> _routingCache;
    private readonly ITimeProvider _timeProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="PrinterRouter"/> class.
    /// </summary>
    /// <param name="repository">
    /// The print repository.
    /// </param>
    /// <param name="timeProvider">
    /// The time provider.
    /// </param>
    /// <param name="notificationService">
    /// The notification service.
    /// </param>
    /// <param name="logger">
    /// The logger.
    /// </param>
    public PrinterRouter(
        IPrintRepository repository,
        ITimeProvider timeProvider,
        INotificationService notificationService,
        ILogger<PrinterRouter> logger
        )
    {
        _logger = logger;
        _notificationService = notificationService;
        _repository = repository;
        _routingCache = new ConcurrentDictionary<int, Rerouting>();
        _timeProvider = timeProvider;
    }

    public event Action? ReroutingChanged;

    public async Task InitializeAsync (CancellationToken cancellationToken)
    {
        var reroutings = await _repository.GetReroutingsAsync(cancellationToken);

        foreach (var rerouting in reroutings)
        {
            AddOrUpdateCache(rerouting);
        }
    }

    /// <inheritdoc/>
    public async Task<bool> AddRerouteAsync (int sourcePrinter, int targetPrinter)
    {
        // A redirection that would lead back to its source is refused and neither stored nor
        // broadcast.
        if (IsCyclicRerouting(sourcePrinter, targetPrinter))
        {
            return false; // Bail early to prevent persisting the cycle
        }

        var newRerouting = new Rerouting
        {
            Source = sourcePrinter,
            Target = targetPrinter,
            Updated = _timeProvider.GetLocalNow(),
        };

        await PersistAndCacheRouteAsync(newRerouting);
        BroadcastNewRoute(newRerouting);

        return true;
    }

    /// <inheritdoc/>
    public async Task DeleteRerouteAsync (int sourcePrinter)
    {
        // The indexer throws KeyNotFoundException when the source has no cached redirection.
        var rerouting = _routingCache[sourcePrinter];
        // Deleting keeps the record with a null target and a new time, so peers receive the
        // removal as an update.
        rerouting.Target = null;
        rerouting.Updated = _timeProvider.GetLocalNow();

        await PersistAndCacheRouteAsync(rerouting);
        BroadcastNewRoute(rerouting);
    }

    private void AddOrUpdateCache (Rerouting rerouting)
    {
        // The add-then-assign keeps the cache at one entry per source, with the latest record
        // winning.
        if (!_routingCache.TryAdd(rerouting.Source, rerouting))
        {
            _routingCache[rerouting.Source] = rerouting;
        }
    }

    private async Task PersistAndCacheRouteAsync (Rerouting rerouting)
    {
        await _reroutingLock.WaitAsync();
        try
        {
            var existing = await _repository.GetReroutingAsync(rerouting.Source);
            if (existing is not null)
            {
                await _repository.UpdateReroutingAsync(rerouting);
            }
            else
            {
                await _repository.AddReroutingAsync(rerouting);
            }
        }
        finally
        {
            _reroutingLock.Release();
        }

        AddOrUpdateCache(rerouting);
        // Listeners are notified only after both the store and the cache hold the new state.
        ReroutingChanged?.Invoke();
    }

    /// <summary>
    /// Checks for a cyclic rerouting scenario with the proposed new rerouting rule.
    /// </summary>
    /// <param name="sourcePrinter">
    /// The source printer ID.
    /// </param>
    /// <param name="targetPrinter">
    /// The target printer ID.
    /// </param>
    /// <returns>
    /// <see langword="true"/> if the rerouting would create a cycle; otherwise, <see langword="false"/>.
    /// </returns>
    private bool IsCyclicRerouting (int sourcePrinter, int targetPrinter)
    {
        var visited = new HashSet<int>();
        return IsCyclic(sourcePrinter, targetPrinter, visited);
    }

    /// <summary>
    /// Follows the chain from the proposed target; for example with 2→3 cached, adding 3→2 steps to
    /// 2→3 and finds source equal to target.
    /// </summary>
    private bool IsCyclic (int sourcePrinter, int targetPrinter, HashSet<int> visited)
    {
        if (sourcePrinter == targetPrinter)
        {
            return true; // The reroute would create a cycle
        }

        // Ends the walk if a cycle already exists further down the chain, so the recursion always
        // terminates.
        if (visited.Contains(targetPrinter))
        {
            return true; // Cycle detected in the existing reroutes
        }

        visited.Add(sourcePrinter);

        if (_routingCache.TryGetValue(targetPrinter, out var targetRerouting)
            && targetRerouting.Target is int targetRouting)
        {
            return IsCyclic(targetPrinter, targetRouting, visited);
        }

        return false;
    }

    private void BroadcastNewRoute (Rerouting rerouting)
    {
        var message = new RerouteChangedMessage(
            rerouting.Source,
            rerouting.Target,
            rerouting.Updated);
        _notificationService.Broadcast(message);
    }

    public List<Rerouting> GetAllReroutes (bool onlyReroutedPrinters = true) =>
        _routingCache.Values.Where(x => !onlyReroutedPrinters || x.Target is not null).ToList();

    /// <summary>
    /// Peer redirections are stored and cached as received, without a cycle check or a new
    /// broadcast.
    /// </summary>
    public async Task AddLocalRoutesAsync (List<Rerouting> reroutings)
    {
        foreach (var rerouting in reroutings)
        {
            await PersistAndCacheRouteAsync(rerouting);
        }
    }

    /// <summary>
    /// Determines the final target printer for a print job based on the current rerouting rules.
    /// </summary>
    /// <param name="printer">
    /// The original target printer for the print job.
    /// </param>
    /// <returns>
    /// The final target printer ID after applying the rerouting rules.
    /// </returns>
    public int DetermineRoute (int printer)
    {
        var currentPrinter = printer;
        var visited = new HashSet<int>(); // To detect potential cycles or long chains

        // Follows redirections to the final printer; for example 1→2 and 2→5 route printer 1 to 5.
        while (_routingCache.TryGetValue(currentPrinter, out var rerouting)
            && rerouting.Target != null)
        {
            var target = (int)rerouting.Target;
            // If a cycle reached the cache anyway, the walk stops at the repeated printer instead
            // of looping forever.
            if (visited.Contains(target))
            {
                // Cycle detected, break to prevent infinite loop
                // This is a safeguard; ideally, cycles are prevented in AddRerouteAsync
                _logger.LogAndReportError(
                    "Cyclic printer rerouting detected. Breaking the loop and printing in {Printer}.",
                    target);
                break;
            }

            visited.Add(target);
            currentPrinter = target;
        }

        return currentPrinter;
    }
}
