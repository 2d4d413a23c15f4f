/*
 * Slack is the number of seconds from an order's calculated finish to its requested finish, or to
 * its creation time when the order is unscheduled. Example: old slacks 100 + 200 = 300 and new
 * slacks 50 + 400 = 450, so the slack is greater.
 */
namespace Dorroza.State.Timing.Priority.Scenarios;

internal class SlackCalculator : ISlackCalculator
{
    public bool IsGreaterSlack(
        ICalculatedOrder originalTarget,
        ICalculatedOrder originalCurrent,
        ICalculatedOrder newTarget,
        ICalculatedOrder newCurrent)
    {
        var newValue = CalculateSlack(newTarget) + CalculateSlack(newCurrent);
        var oldValue = CalculateSlack(originalTarget) + CalculateSlack(originalCurrent);
        return newValue > oldValue;
    }

    private static double CalculateSlack(ICalculatedOrder order)
    {
        if (order.IsScheduled) {
            return (order.Calculation.Finish - order.Order.RequestedFinishTime!.Value).TotalSeconds;
        }

        return (order.Calculation.Finish - order.Order.Created).TotalSeconds;
    }
}
