/*
 * Presents an advance order through the messaging order interface, passing most properties
 * straight to the wrapped order and giving no expected finish time. The destination number comes
 * from the ordering service, looked up by the order's source channel name and id on first read and
 * then cached for the adapter's lifetime.
 */
namespace Dorroza.Messaging;

using System;
using Dorroza.Ordering;
using Dorroza.Ordering.AdvanceOrders;
using Dorroza.State;

internal partial class AdvanceOrderMessagingOrderAdapter : IMessagingOrder {
    private readonly AdvanceOrder _advanceOrder;
    private readonly Lazy<int?> _destinationNumberLazy;
    private readonly IOrderingService _orderingService;

    public int? DestinationNumber => _destinationNumberLazy.Value;
    public DateTimeOffset? ExpectedFinishTime => null;
    public Guid Id => _advanceOrder.Id;
    public string Name => _advanceOrder.Name;
    public string Phone => _advanceOrder.Phone;
    public DateTimeOffset? RequestedFinishTime => _advanceOrder.RequestedTime;
    public bool SendGuestNotifications => _advanceOrder.SendGuestNotifications;

    public AdvanceOrderMessagingOrderAdapter(AdvanceOrder advanceOrder, IOrderingService orderingService) {
        _advanceOrder = advanceOrder;
        // The lazy delegate reads _orderingService, which is assigned on the next line; this works
        // only because the lookup runs on the first DestinationNumber read, after construction.
        // The default Lazy mode runs the lookup at most once, even with concurrent readers.
        _destinationNumberLazy = new Lazy<int?>(GetDestinationNumber);
        _orderingService = orderingService;
    }

    private int? GetDestinationNumber() {
        return _orderingService.GetDestination(_advanceOrder.SourceChannelName, _advanceOrder.SourceChannelId);
    }
}
