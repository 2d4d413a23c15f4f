/*
 * Reason carried by RecalculateOrderTimingNeeded when order timing must be recomputed.
 */
namespace Dorroza.State;

public enum RecalculateOrderTimingTrigger
{
    OrderPrioritized,
    StationClosed,
    StationOpened
}
