/*
 * Presents a live order through the messaging order interface by forwarding each property read to
 * the wrapped order at the moment of the read, so values track later changes to that order. It
 * also exposes the order's guest messages and initial expected finish time.
 */
namespace Dorroza.Messaging;

using System;
using System.Collections.Generic;
using Dorroza.State;

internal class OrderMessagingOrderAdapter : IMessagingOrder {
    private readonly IOrder _order;

    public OrderMessagingOrderAdapter(IOrder order) {
        _order = order;
    }

    public int? DestinationNumber => _order.DestinationNumber;
    public DateTimeOffset? ExpectedFinishTime => _order.ExpectedFinishTime;
    public IEnumerable<IGuestMessage> GuestMessages => _order.GuestMessages;
    public Guid Id => _order.Id;
    public DateTimeOffset InitialExpectedFinishTime => _order.InitialExpectedFinishTime;
    public string Name => _order.Name;
    public string Phone => _order.Phone;
    public DateTimeOffset? RequestedFinishTime => _order.RequestedFinishTime;
    public bool SendGuestNotifications => _order.SendGuestNotifications;
}
