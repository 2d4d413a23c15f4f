/*
 * Turns order lifecycle notifications into queued webhooks. Each handler passes WebhookService a
 * trigger, the event time, a fixed five-minute expiry, the order and a matching event type. It
 * also passes a callback that builds the event body. The callback runs later, once per subscribed
 * application, while jobs are built. Placement-order bodies depend on each application's
 * IncludeProductionItems flag, while advance-order bodies are the same for every application.
 */
using Dorroza.Api.Order.Events;
using Dorroza.Integrations.Site;
using Dorroza.Logging;
using Dorroza.Messaging.Persistence;
using Dorroza.Messaging.Translators;
using Dorroza.Ordering.AdvanceOrders;
using Dorroza.State;
using Dorroza.Text.Json;
using Dorroza.Webhooks;
using System.Threading.Tasks;

namespace Dorroza.Messaging.Webhooks;
internal class WebhookTarget : IMessagingTarget
{
    /// <summary>
    /// Added to the event time to get each job's expiry. For example, an event at 12:00 stays
    /// deliverable until 12:05, and after that ProcessAsync deletes the job without sending it,
    /// however many 15-second retries are still pending.
    /// </summary>
    private const int ExpiryMinutes = 5;

    private readonly IOrderTranslator _orderTranslator;
    private readonly IWebhookService _webhookService;

    public WebhookTarget(IWebhookService webhookService, IOrderTranslator orderTranslator)
    {
        _orderTranslator = orderTranslator;
        _webhookService = webhookService;
    }

    #region Advances Orders

    public async Task OnAdvanceOrderCanceledAsync(AdvanceOrder advanceOrder)
    {
        // CanceledTime must be set. The null-forgiving operator only silences the warning, and
        // .Value on a null time throws before any job is built.
        await _webhookService.AddNewAsync(WebhookTrigger.AdvanceOrderCanceled, advanceOrder.CanceledTime!.Value,
            ExpiryMinutes, advanceOrder, EventType.AdvanceOrderCanceled, application =>
            {
                // The application argument is unused, so every application receives the same
                // translated advance order.
                return new AdvanceOrderCanceledEvent
                {
                    Order = _orderTranslator.Translate(advanceOrder)
                };
            }
        );
    }

    public async Task OnAdvanceOrderQueuedAsync(AdvanceOrder advanceOrder)
    {
        // QueuedTime must likewise be set, or .Value throws.
        await _webhookService.AddNewAsync(WebhookTrigger.AdvanceOrderQueued, advanceOrder.QueuedTime!.Value, ExpiryMinutes,
            advanceOrder, EventType.AdvanceOrderQueued, application =>
            {
                return new AdvanceOrderQueuedEvent
                {
                    Order = _orderTranslator.Translate(advanceOrder)
                };
            }
        );
    }

    public async Task OnAdvanceOrderReceivedAsync(AdvanceOrder advanceOrder)
    {
        // ReceivedTime is used directly, without a null check.
        await _webhookService.AddNewAsync(WebhookTrigger.AdvanceOrderReceived, advanceOrder.ReceivedTime,
            ExpiryMinutes, advanceOrder, EventType.AdvanceOrderReceived, application =>
            {
                return new AdvanceOrderReceivedEvent
                {
                    Order = _orderTranslator.Translate(advanceOrder)
                };
            }
        );
    }

    #endregion

    #region Placement Orders

    public async Task OnOrderCanceledAsync(IOrder order, DateTimeOffset time)
    {
        await _webhookService.AddNewAsync(WebhookTrigger.OrderCanceled, time, ExpiryMinutes, order,
            EventType.OrderCanceled, application =>
            {
                // Translation happens once per application, so one event gives different order
                // bodies to applications with different IncludeProductionItems settings.
                return new OrderCanceledEvent
                {
                    Order = _orderTranslator.Translate(order, application.IncludeProductionItems)
                };
            }
        );
    }

    /// <summary>
    /// time becomes the job time, while oldTime appears only in the event body, as OldTime.
    /// </summary>
    public async Task OnOrderExpectedFinishTimeChangedAsync(IOrder order, DateTimeOffset oldTime, DateTimeOffset time)
    {
        await _webhookService.AddNewAsync(WebhookTrigger.OrderExpectedFinishTimeChanged, time, ExpiryMinutes, order,
            EventType.OrderExpectedFinishTimeChanged, application =>
            {
                return new OrderExpectedFinishTimeChangedEvent
                {
                    OldTime = oldTime,
                    Order = _orderTranslator.Translate(order, application.IncludeProductionItems)
                };
            }
        );
    }

    public async Task OnOrderFinishedAsync(IOrder order, DateTimeOffset time)
    {
        await _webhookService.AddNewAsync(WebhookTrigger.OrderFinished, time, ExpiryMinutes, order,
            EventType.OrderFinished, application =>
            {
                return new OrderFinishedEvent
                {
                    Order = _orderTranslator.Translate(order, application.IncludeProductionItems)
                };
            }
        );
    }

    public async Task OnOrderFulfilledAsync(IOrder order, DateTimeOffset time)
    {
        await _webhookService.AddNewAsync(WebhookTrigger.OrderFulfilled, time, ExpiryMinutes, order,
            EventType.OrderFulfilled, application =>
            {
                return new OrderFulfilledEvent
                {
                    Order = _orderTranslator.Translate(order, application.IncludeProductionItems)
                };
            }
        );
    }

    public async Task OnOrderReadyAsync(IOrder order, DateTimeOffset time)
    {
        await _webhookService.AddNewAsync(WebhookTrigger.OrderReady, time, ExpiryMinutes, order, EventType.OrderReady,
            application =>
            {
                return new OrderReadyEvent
                {
                    Order = _orderTranslator.Translate(order, application.IncludeProductionItems)
                };
            }
        );
    }

    public async Task OnOrderReceivedAsync(IOrder order, DateTimeOffset time)
    {
        await _webhookService.AddNewAsync(WebhookTrigger.OrderReceived, time, ExpiryMinutes, order,
            EventType.OrderReceived, application =>
            {
                return new OrderReceivedEvent
                {
                    Order = _orderTranslator.Translate(order, application.IncludeProductionItems)
                };
            });
    }

    public async Task OnOrderStartedAsync(IOrder order, DateTimeOffset time)
    {
        await _webhookService.AddNewAsync(WebhookTrigger.OrderStarted, time, ExpiryMinutes, order,
            EventType.OrderStarted, application =>
            {
                return new OrderStartedEvent
                {
                    Order = _orderTranslator.Translate(order, application.IncludeProductionItems)
                };
            }
        );
    }

    public async Task OnOrderUpdatedAsync(IOrder order, DateTimeOffset time)
    {
        // Each call produces its own set of jobs, so repeated updates to the same order are each
        // queued and delivered separately.
        await _webhookService.AddNewAsync(WebhookTrigger.OrderUpdated, time, ExpiryMinutes, order,
            EventType.OrderUpdated, application =>
            {
                return new OrderUpdatedEvent
                {
                    Order = _orderTranslator.Translate(order, application.IncludeProductionItems)
                };
            }
        );
    }

    #endregion
}
