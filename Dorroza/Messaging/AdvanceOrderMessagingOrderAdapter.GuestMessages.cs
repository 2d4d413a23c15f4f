namespace Dorroza.Messaging;

using System;
using System.Collections.Generic;
using Dorroza.State;

internal partial class AdvanceOrderMessagingOrderAdapter {
    /// <summary>
    /// An advance order has had no guest message sent as an order yet.
    /// </summary>
    public IEnumerable<IGuestMessage> GuestMessages => [];

    /// <summary>
    /// The time the guest asked for, which the order's first expected finish time starts from.
    /// </summary>
    public DateTimeOffset InitialExpectedFinishTime => _advanceOrder.RequestedTime;
}
