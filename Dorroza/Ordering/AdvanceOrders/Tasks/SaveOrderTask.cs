/*
 * Saves one order reported by a device and, on the leader only, passes it to the synchronizer. A
 * clean save queues the order for sync and peer broadcast, excluding the source device, while an
 * invalid one asks for a full sync instead.
 */
using Dorroza.Ordering.AdvanceOrders.Synchronization;
using Dorroza.Communication.Peer.Leadership;
using Microsoft.Extensions.Logging;

namespace Dorroza.Ordering.AdvanceOrders.Tasks;
using Dorroza.State.AdvanceOrders.Site;

internal class SaveOrderTask
{
  private readonly ILeaderService _leaderService;
  private readonly ILogger _logger;
  private readonly AdvanceOrder _order;
  private readonly IAdvanceOrderSaver _saver;
  private readonly int _sourceDevice;
  private readonly IAdvanceOrderSynchronizer _synchronizer;

  public SaveOrderTask(AdvanceOrder order, int sourceDevice, IAdvanceOrderSynchronizer synchronizer, IAdvanceOrderSaver saver, ILeaderService leaderService, ILogger logger)
  {
    _leaderService = leaderService;
    _logger = logger;
    _order = order;
    _saver = saver;
    _sourceDevice = sourceDevice;
    _synchronizer = synchronizer;
  }

  internal async Task<bool> ExecuteAsync()
  {
    // The save happens on every device; the return value only says whether this device was the
    // leader and handled the follow-up.
    int invalid = await _saver.SaveOrdersAsync([_order], default);

    if (_leaderService.IsLeader == true)
    {
      if (invalid == 0)
      {
        _synchronizer.Queue(_order, _sourceDevice);
      }
      else
      {
        _logger.LogWarning("Requesting full advance order sync, due to missing order.");

        _synchronizer.RequestFullSync();
      }

      return true;
    }

    return false;
  }
}
