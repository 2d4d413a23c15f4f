/*
 * Works out which advance orders a full sync must pull and push. It reads identifiers of stored
 * orders from the current local time on, sends them with that time as a reconcile request, turns
 * the reply's ids to pull into requests and loads the orders to push from the repository in site
 * form. A null reply ends the run with a null result.
 */
using Dorroza.Ordering.Persistence;

namespace Dorroza.Ordering.AdvanceOrders.Synchronization;

using Dorroza.State.AdvanceOrders.Site;

internal class FullSyncOrderIdentifier : IFullSyncOrderIdentifier
{
    private readonly IRemoteAdvanceOrdersProvider _remoteProvider;
    private readonly IOrderingRepository _repository;
    private readonly ITimeProvider _timeProvider;
    private readonly IAdvanceOrderTranslator _translator;

    public FullSyncOrderIdentifier(
        IOrderingRepository repository,
        IRemoteAdvanceOrdersProvider remoteProvider,
        IAdvanceOrderTranslator translator,
        ITimeProvider timeProvider
    )
    {
        _remoteProvider = remoteProvider;
        _repository = repository;
        _timeProvider = timeProvider;
        _translator = translator;
    }

    public async Task<FullSyncOrderIdentifierResult?> IdentifyOrdersAsync(
        CancellationToken cancellationToken
    )
    {
        var currentTime = _timeProvider.GetLocalNow();
        var orderIdentifiers = await _repository.GetAdvanceOrderIdentifiersAsync(
            currentTime,
            cancellationToken
        );

        var request = new ReconcileRequest { CurrentTime = currentTime, Existing = orderIdentifiers };

        var response = await _remoteProvider.ReconcileOrdersAsync(request, cancellationToken);
        if (response is null)
        {
            return null;
        }

        var toPull = CalculateToPull(
            response.ToPull,
            orderIdentifiers.Select(i => i.Id).ToHashSet()
        );
        // ToDictionary throws if the reply lists the same id twice in ToPush.
        var toPush = await GetToPushAsync(
            response.ToPush.ToDictionary(i => i.Id),
            cancellationToken
        );

        return new FullSyncOrderIdentifierResult(toPull, toPush);
    }

    /// <summary>
    /// An order is requested in full only when no local identifier has its id; with local ids {A,
    /// B} and reply ids [B, C], B gets Full false and C gets Full true.
    /// </summary>
    static private List<AdvanceOrderRequest> CalculateToPull(
        List<Guid> toPullIds,
        HashSet<Guid> existing
    )
    {
        var toPull = new List<AdvanceOrderRequest>();
        foreach (var id in toPullIds)
        {
            var request = new AdvanceOrderRequest { Id = id, Full = !existing.Contains(id) };

            toPull.Add(request);
        }

        return toPull;
    }

    async private Task<List<AdvanceOrder>> GetToPushAsync(
        Dictionary<Guid, AdvanceOrderRequest> toPush,
        CancellationToken cancellationToken
    )
    {
        // With nothing to push, the repository is not queried.
        if (toPush.Count == 0)
        {
            return [];
        }

        var orders = await _repository.GetAdvanceOrdersAsync(
            [.. toPush.Keys],
            cancellationToken
        );

        // Each loaded order takes the Full flag the reply gave for its id; requested ids the
        // repository does not return are simply absent from the result.
        return orders
            .Select(o => _translator.ToSite(o, toPush[o.Id].Full))
            .ToList();
    }
}

internal class FullSyncOrderIdentifierResult(
    List<AdvanceOrderRequest> toPull,
    List<AdvanceOrder> toPush
)
{
    public List<AdvanceOrderRequest> ToPull { get; } = toPull;
    public List<AdvanceOrder> ToPush { get; } = toPush;
}
