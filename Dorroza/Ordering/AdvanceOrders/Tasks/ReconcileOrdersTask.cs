/*
 * Compares a caller's order identifiers with the locally stored ones and sorts each difference
 * into requests to push or ids to pull.
 */
using Dorroza.Ordering.Persistence;
using Dorroza.State.AdvanceOrders;
using Dorroza.State.AdvanceOrders.Site;

namespace Dorroza.Ordering.AdvanceOrders.Tasks;

internal class ReconcileOrdersTask
{
  private readonly IOrderingRepository _repository;
  private readonly ReconcileRequest _request;

  public ReconcileOrdersTask(ReconcileRequest request, IOrderingRepository repository)
  {
    _repository = repository;
    _request = request;
  }

  internal async Task<ReconcileReply> ExecuteAsync(CancellationToken cancellationToken)
  {
    List<AdvanceOrderRequest> toPush = [];
    List<Guid> toPull = [];

    Dictionary<Guid, AdvanceOrderIdentifier> local = (await _repository.GetAdvanceOrderIdentifiersAsync(_request.CurrentTime, cancellationToken))
      .ToDictionary(i => i.Id);

    foreach (AdvanceOrderIdentifier i in _request.Existing)
    {
      // Remove both looks up the local order and marks it as matched, so local.Keys ends up
      // holding only orders the caller didn't list.
      if (!local.Remove(i.Id, out AdvanceOrderIdentifier? result))
      {
        AdvanceOrderRequest item = new() { Id = i.Id, Full = true };

        toPush.Add(item);
      }
      else if (i.Status != result.Status)
      {
        // When the local order still waits to be queued, the caller only sends its status change;
        // any other mismatch is pulled.
        if (result.Status is AdvanceOrderStatus.Internal or AdvanceOrderStatus.Received)
        {
          AdvanceOrderRequest item = new() { Id = i.Id, Full = false };

          toPush.Add(item);
        }
        else
        {
          toPull.Add(i.Id);
        }
      }
    }

    // For example, if the caller lists A and B, and local holds B with the same status plus C, the
    // reply is ToPush [A full] and ToPull [C].
    return new ReconcileReply { ToPush = toPush, ToPull = [.. toPull, .. local.Keys] };
  }
}
