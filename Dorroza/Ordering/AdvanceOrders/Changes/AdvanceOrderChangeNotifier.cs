/*
 * Publishes advance order cancel, queue and receive changes as events: each Notify method passes
 * its event's current handlers and the order to RaiseEvent, which hands a delegate that invokes
 * them to the task helper and logs anything a handler throws.
 */
using Dorroza.State.AdvanceOrders.Site;
using Dorroza.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Dorroza.Ordering.AdvanceOrders.Changes;

internal class AdvanceOrderChangeNotifier : IAdvanceOrderChangeNotifierInternal
{
    private readonly ILogger _logger;
    private readonly ITaskStatics _taskStatics;

    public AdvanceOrderChangeNotifier(
        ITaskStatics taskStatics,
        ILogger<AdvanceOrderChangeNotifier> logger
    )
    {
        _logger = logger;
        _taskStatics = taskStatics;
    }

    public event Action<AdvanceOrder>? Canceled;
    public event Action<AdvanceOrder>? Queued;
    public event Action<AdvanceOrder>? Received;

    public void NotifyCanceled(AdvanceOrder order)
    {
        RaiseEvent(Canceled, order);
    }

    public void NotifyQueued(AdvanceOrder order)
    {
        RaiseEvent(Queued, order);
    }

    public void NotifyReceived(AdvanceOrder order)
    {
        RaiseEvent(Received, order);
    }

    /// <summary>
    /// The handler list is read when Notify is called, so handlers subscribed afterwards do not see
    /// this order, and with no subscribers nothing is scheduled.
    /// </summary>
    private void RaiseEvent(Action<AdvanceOrder>? @event, AdvanceOrder order)
    {
        if (@event is not null)
        {
            _taskStatics.Run(() =>
            {
                try
                {
                    // Invoking a multicast delegate stops at the first handler that throws, so
                    // handlers after it are skipped for this order.
                    @event(order);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Unexpected error notifying of advance order change.");
                }
            });
        }
    }
}
