/*
 * Kinds of order and advance-order events, stored as numbers.
 */
namespace Dorroza.Api.Order.Events
{
    public enum EventType
    {
        OrderReceived,
        OrderStarted,
        OrderFinished,
        OrderCanceled,
        OrderExpectedFinishTimeChanged,
        OrderReady,
        OrderUpdated,
        /// <summary>
        /// Pinned at 8, so 7 is unused and the next three take 9 to 11.
        /// </summary>
        OrderFulfilled = 8,
        AdvanceOrderReceived,
        AdvanceOrderQueued,
        AdvanceOrderCanceled,
    }
}
