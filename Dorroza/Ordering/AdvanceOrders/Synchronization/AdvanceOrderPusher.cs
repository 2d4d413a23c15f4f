
/*
 * Pushes advance orders to the remote provider in batches of at most five orders that carry static
 * data, and stops at the first batch the provider rejects.
 */
namespace Dorroza.Ordering.AdvanceOrders.Synchronization;
using Dorroza.State.AdvanceOrders.Site;

internal class AdvanceOrderPusher : IAdvanceOrderPusher
{
  private const int FullOrderBatchSize = 5;

  private readonly IRemoteAdvanceOrdersProvider _remoteProvider;

  public AdvanceOrderPusher(IRemoteAdvanceOrdersProvider remoteProvider)
  {
    _remoteProvider = remoteProvider;
  }

  public async Task<bool> PushOrdersAsync(List<AdvanceOrder> toPush, CancellationToken cancellationToken)
  {
    int index = 0;

    while (index < toPush.Count)
    {
      int succeeded = await PushBatchAsync(toPush, index, cancellationToken);

      if (succeeded == 0)
      {
        // Batches sent before the failing one stay pushed, so false only means the list was not
        // fully delivered.
        return false;
      }

      index += succeeded;
    }

    return true;
  }

  private static List<AdvanceOrder> BuildBatch(List<AdvanceOrder> toPush, int index)
  {
    List<AdvanceOrder> batch = [];

    int fullOrderCount = 0;

    // Orders without static data don't count toward the limit, so 12 orders that all carry static
    // data go out as batches of 5, 5 and 2.
    while (index < toPush.Count && fullOrderCount < FullOrderBatchSize)
    {
      AdvanceOrder order = toPush[index++];

      if (order.Static is not null)
      {
        fullOrderCount++;
      }

      batch.Add(order);
    }

    return batch;
  }

  private async Task<int> PushBatchAsync(List<AdvanceOrder> toPush, int index, CancellationToken cancellationToken)
  {
    List<AdvanceOrder> batch = BuildBatch(toPush, index);

    bool succeeded = await _remoteProvider.PushOrdersAsync(batch, cancellationToken);

    // On success the whole batch counts as delivered, and the caller's cursor jumps past it.
    return succeeded ? batch.Count : 0;
  }
}
