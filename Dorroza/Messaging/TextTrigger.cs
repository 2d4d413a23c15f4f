/*
 * Events that can trigger a text message about an order or guest. None is zero, so an unset value
 * means no trigger, and the remaining members are numbered one after another from one.
 */
namespace Dorroza.Messaging;

public enum TextTrigger
{
    None = 0,
    OrderReceived,
    OrderStarted,
    OrderFinished,
    OrderCanceled,
    ExpectedFinishTimeLater,
    OrderReady,
    ExpectedFinishTimeEarlier,
    OrderFulfilled,
    AdvanceOrderReceived,
    AdvanceOrderQueued,
    AdvanceOrderCanceled,
    OrderExpectedFinishTimeChanged,
    TimedUpdate,
    GuestApproaching,
    GroupDeleteItems,
    GroupRejectItems
}
