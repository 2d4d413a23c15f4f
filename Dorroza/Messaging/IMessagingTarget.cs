namespace Dorroza.Messaging;

using System;
using System.Threading.Tasks;
using Dorroza.Ordering.AdvanceOrders;
using Dorroza.State;

/// <summary>
/// Something that sends messages when an order or advance order changes, such as texts or webhooks.
/// </summary>
internal interface IMessagingTarget {
    Task OnAdvanceOrderCanceledAsync(AdvanceOrder advanceOrder);
    Task OnAdvanceOrderQueuedAsync(AdvanceOrder advanceOrder);
    Task OnAdvanceOrderReceivedAsync(AdvanceOrder advanceOrder);
    Task OnOrderCanceledAsync(IOrder order, DateTimeOffset time);
    Task OnOrderExpectedFinishTimeChangedAsync(IOrder order, DateTimeOffset oldTime, DateTimeOffset time);
    Task OnOrderFinishedAsync(IOrder order, DateTimeOffset time);
    Task OnOrderFulfilledAsync(IOrder order, DateTimeOffset time);
    Task OnOrderReadyAsync(IOrder order, DateTimeOffset time);
    Task OnOrderReceivedAsync(IOrder order, DateTimeOffset time);
    Task OnOrderStartedAsync(IOrder order, DateTimeOffset time);
    Task OnOrderUpdatedAsync(IOrder order, DateTimeOffset time);
}
