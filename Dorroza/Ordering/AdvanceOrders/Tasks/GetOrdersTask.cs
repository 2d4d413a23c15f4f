/*
 * Loads stored advance orders by id and turns each into a site order, full or partial as its
 * request asked.
 */
using Dorroza.Ordering.Persistence;

namespace Dorroza.Ordering.AdvanceOrders.Tasks;
using Dorroza.State.AdvanceOrders.Site;

internal class GetOrdersTask
{
  private readonly IOrderingRepository _repository;

  private readonly Dictionary<Guid, bool> _requests;

  private readonly IAdvanceOrderTranslator _translator;

  public GetOrdersTask(List<AdvanceOrderRequest> requests, IOrderingRepository repository, IAdvanceOrderTranslator translator)
  {
    _repository = repository;
    // ToDictionary throws on duplicate request ids, and ids with no stored order simply don't
    // appear in the result.
    _requests = requests.ToDictionary(i => i.Id, i => i.Full);
    _translator = translator;
  }

  internal async Task<List<AdvanceOrder>> ExecuteAsync(CancellationToken cancellationToken)
  {
    List<Guid> i = _requests.Keys.ToList();

    return (await _repository.GetAdvanceOrdersAsync(i, cancellationToken))
      .Select(o => _translator.ToSite(o, _requests[o.Id]))
      .ToList();
  }
}
