
/*
 * Pulls advance orders from the remote provider in batches, each capped by how many full requests
 * it holds. PullOrdersAsync walks the request list with a cursor. PullBatchAsync builds and sends
 * one batch, and the cursor then advances by the number of orders that came back.
 */
namespace Dorroza.Ordering.AdvanceOrders.Synchronization;
using Dorroza.State.AdvanceOrders.Site;

internal class AdvanceOrderPuller : IAdvanceOrderPuller
{
  private const int FullOrderBatchSize = 10;

  private readonly IRemoteAdvanceOrdersProvider _remoteProvider;

  public AdvanceOrderPuller(IRemoteAdvanceOrdersProvider remoteProvider)
  {
    _remoteProvider = remoteProvider;
  }

  public async Task<List<AdvanceOrder>> PullOrdersAsync(List<AdvanceOrderRequest> toPull, CancellationToken cancellationToken)
  {
    List<AdvanceOrder> pulled = [];

    int index = 0;

    while (index < toPull.Count)
    {
      List<AdvanceOrder> orders = await PullBatchAsync(toPull, index, cancellationToken);

      if (orders.Count == 0)
      {
        // An empty batch result abandons the whole pull and discards orders already pulled in
        // earlier batches, so callers get either everything or nothing.
        return [];
      }

      pulled.AddRange(orders);

      index += orders.Count;
    }

    return pulled;
  }

  private static List<AdvanceOrderRequest> BuildBatch(List<AdvanceOrderRequest> toPull, int index)
  {
    List<AdvanceOrderRequest> batch = [];

    int fullOrderCount = 0;

    // A batch closes right after its tenth full request. Partial requests don't count toward that
    // limit, so 3 partial requests mixed with 10 full ones form a single batch of 13.
    while (index < toPull.Count && fullOrderCount < FullOrderBatchSize)
    {
      AdvanceOrderRequest request = toPull[index++];

      if (request.Full)
      {
        fullOrderCount++;
      }

      batch.Add(request);
    }

    return batch;
  }

  private async Task<List<AdvanceOrder>> PullBatchAsync(List<AdvanceOrderRequest> toPull, int index, CancellationToken cancellationToken)
  {
    List<AdvanceOrderRequest> batch = BuildBatch(toPull, index);

    List<AdvanceOrder>? orders = await _remoteProvider.GetOrdersAsync(batch, cancellationToken);

    if (orders is null)
    {
      return [];
    }

    return orders;
  }
}
