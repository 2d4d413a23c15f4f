namespace Dorroza.Messaging;

using System;
using System.Collections.Generic;
using Dorroza.State;

/// <summary>
/// What messaging reads of an order or an advance order.
/// </summary>
internal interface IMessagingOrder {
    int? DestinationNumber { get; }
    DateTimeOffset? ExpectedFinishTime { get; }
    /// <summary>
    /// The guest messages already sent for the order, oldest first.
    /// </summary>
    IEnumerable<IGuestMessage> GuestMessages { get; }
    Guid Id { get; }
    DateTimeOffset InitialExpectedFinishTime { get; }
    string Name { get; }
    string Phone { get; }
    DateTimeOffset? RequestedFinishTime { get; }
    bool SendGuestNotifications { get; }
}
