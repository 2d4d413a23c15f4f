/*
 * Turns order and advance-order events into guest text messages. Each handler picks a TextTrigger
 * and an event time, wraps the order in a messaging adapter and hands it to AddNewTextAsync, which
 * passes it to the text service with ExpiryMinutes only if the order has a phone number and guest
 * notifications enabled. The started, ready, expected-finish-time-changed, finished and fulfilled
 * handlers ignore canceled orders, while received and canceled always pass through.
 * OnOrderUpdatedAsync sends nothing.
 */
using Dorroza.Ordering;
using Dorroza.Ordering.AdvanceOrders;
using Dorroza.State;
using Dorroza.State.AdvanceOrders.Site;
using AdvanceOrder = Dorroza.Ordering.AdvanceOrders.AdvanceOrder;

namespace Dorroza.Messaging.Texts;

internal class TextTarget : IMessagingTarget
{
// =============================================  Internal Fields  =========================================================
    internal const int ExpiryMinutes = 1;
// =============================================  Private Fields  ==========================================================
    private readonly IOrderingService _orderingService;
    private readonly ITextService _textService;
// =============================================  Public Constructors  =====================================================
    public TextTarget(ITextService textService, IOrderingService orderingService)
    {
        _orderingService = orderingService;
        _textService = textService;
    }
// =============================================  Public Methods  ==========================================================
    public async Task OnAdvanceOrderCanceledAsync(AdvanceOrder advanceOrder)
    {
        // CanceledTime must be set when this event is raised; reading Value of a null time throws.
        await AddNewAdvanceOrderTextAsync(TextTrigger.AdvanceOrderCanceled, advanceOrder, advanceOrder.CanceledTime!.Value);
    }
    
    public async Task OnAdvanceOrderQueuedAsync(AdvanceOrder advanceOrder)
    {
        // QueuedTime must be set when this event is raised; reading Value of a null time throws.
        await AddNewAdvanceOrderTextAsync(TextTrigger.AdvanceOrderQueued, advanceOrder, advanceOrder.QueuedTime!.Value);
    }
    
    public async Task OnAdvanceOrderReceivedAsync(AdvanceOrder advanceOrder)
    {
        // The received time is read through a cast to AdvanceOrderStatic, so the instance passed
        // must be of that type or the cast throws.
        await AddNewAdvanceOrderTextAsync(TextTrigger.AdvanceOrderReceived, advanceOrder, ((AdvanceOrderStatic)advanceOrder).ReceivedTime);
    }
    
    public async Task OnOrderCanceledAsync(IOrder order, DateTimeOffset time)
    {
        // No canceled check here, since this text is itself about the cancellation.
        await AddNewOrderTextAsync(TextTrigger.OrderCanceled, order, time);
    }
    
    public async Task OnOrderExpectedFinishTimeChangedAsync(IOrder order, DateTimeOffset oldTime, DateTimeOffset time)
    {        
        // A canceled order gets no further progress texts; the same guard appears in the finished,
        // fulfilled, ready and started handlers.
        if (order.IsCanceled)
        {
            return;
        }
        await AddNewOrderTextAsync(TextTrigger.OrderExpectedFinishTimeChanged, order, time);
    }

    public async Task OnOrderFinishedAsync(IOrder order, DateTimeOffset time)
    {
        if (order.IsCanceled)
        {
            return;
        }
        await AddNewOrderTextAsync(TextTrigger.OrderFinished, order, time);
    }

    public async Task OnOrderFulfilledAsync(IOrder order, DateTimeOffset time)
    {
        if (order.IsCanceled)
        {
            return;
        }
        await AddNewOrderTextAsync(TextTrigger.OrderFulfilled, order, time);
    }

    public async Task OnOrderReadyAsync(IOrder order, DateTimeOffset time)
    {
        if (order.IsCanceled)
        {
            return;
        }
        await AddNewOrderTextAsync(TextTrigger.OrderReady, order, time);
    }

    public async Task OnOrderReceivedAsync(IOrder order, DateTimeOffset time)
    {
        // Received texts are sent without a canceled check.
        await AddNewOrderTextAsync(TextTrigger.OrderReceived, order, time);
    }

    public async Task OnOrderStartedAsync(IOrder order, DateTimeOffset time)
    {
        if (order.IsCanceled)
        {
            return;
        }
        await AddNewOrderTextAsync(TextTrigger.OrderStarted, order, time);
    }
    
    public Task OnOrderUpdatedAsync(IOrder order, DateTimeOffset time)
    {
        // Updates produce no text; the completed task keeps the interface contract.
        return Task.CompletedTask;
    }
// =============================================  Private Methods  =========================================================
    private async Task AddNewAdvanceOrderTextAsync(TextTrigger trigger, AdvanceOrder advanceOrder, DateTimeOffset time)
    {
        // The advance-order adapter also takes the ordering service; regular orders use a simpler
        // adapter.
        await AddNewTextAsync(trigger, new AdvanceOrderMessagingOrderAdapter(advanceOrder, _orderingService), time);
    }
    
    private async Task AddNewOrderTextAsync(TextTrigger trigger, IOrder order, DateTimeOffset time)
    {
        await AddNewTextAsync(trigger, new OrderMessagingOrderAdapter(order), time);
    }

    private async Task AddNewTextAsync(TextTrigger trigger, IMessagingOrder order, DateTimeOffset time)
    {
        // A null or empty phone, or notifications turned off, ends here, so no message lookup,
        // storage or queuing happens.
        if (!string.IsNullOrEmpty(order.Phone) && order.SendGuestNotifications)
        {
            await _textService.AddNewAsync(trigger, order.Phone, time, ExpiryMinutes, order);
        }
    }
}
