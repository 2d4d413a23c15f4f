namespace Dorroza.Webhooks;

/// <summary>
/// Events that can send a webhook to an application.
/// </summary>
public enum WebhookTrigger
{
    OrderReceived,
    OrderStarted,
    OrderFinished,
    OrderCanceled,
    OrderExpectedFinishTimeChanged,
    OrderReady,
    OrderFulfilled,
    OrderUpdated,
    AdvanceOrderReceived,
    AdvanceOrderQueued,
    AdvanceOrderCanceled
}
