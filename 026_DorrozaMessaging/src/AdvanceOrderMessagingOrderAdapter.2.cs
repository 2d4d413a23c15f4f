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
    /// Like <see cref="ExpectedFinishTime"/>, null until the advance order becomes an order.
    /// </summary>
    public DateTimeOffset? InitialExpectedFinishTime => null;
}
