/*
 * Compares when an order will finish with when it should finish, and turns the result into a
 * MudBlazor color and a display string. GetTargetTime chooses the target and GetFinishTime the
 * effective finish. GetFinishOffset subtracts the two, and GetStatus grades that offset against
 * the order's LateThreshold. The colors and labels are both derived from that status.
 */
using System;
using MudBlazor;
using Dorroza.State;
using Dorroza.Shell.Extensions;

namespace Dorroza.Shell.Utilities;

internal class PredictedFinishUtility : IPredictedFinishUtility
{
    private readonly ITimeProvider _timeProvider;

    public PredictedFinishUtility(ITimeProvider timeProvider)
    {
        _timeProvider = timeProvider;
    }

    public Color GetColor(IOrder order)
    {
        return GetColor(GetStatus(order));
    }

    public Color GetColor(PredictedFinishStatus status)
    {
        return status switch
        {
            PredictedFinishStatus.None => Color.Default,
            PredictedFinishStatus.Early => Color.Success,
            PredictedFinishStatus.Late => Color.Warning,
            PredictedFinishStatus.Critical => Color.Error,
            _ => Color.Default
        };
    }

    public string GetDisplay(IOrder order, bool label)
    {
        PredictedFinishStatus status = GetStatus(order);
        // Duration makes the offset positive, so an early order shows a plain time and the label
        // gives the direction.
        string time = GetFinishOffset(order).Duration().ToFormattedString();

        if (!label)
            return time;

        // A None status with a label requested shows the localized Unknown text instead of a time.
        return status switch
        {
            PredictedFinishStatus.Early => $"{time} {Resources.Early.ToLowerInvariant()}",
            PredictedFinishStatus.Late => $"{time} {Resources.Late.ToLowerInvariant()}",
            PredictedFinishStatus.Critical => $"{time} {Resources.Critical.ToLowerInvariant()}",
            _ => Resources.Unknown
        };
    }

    public PredictedFinishStatus GetStatus(IOrder order)
    {
        // Orders without a priority are never graded, whatever their times.
        if (!order.Priority.HasValue)
            return PredictedFinishStatus.None;

        var offset = GetFinishOffset(order);

        // Finishing exactly on target counts as early. For example, with a target of 12:00 and a
        // finish of 12:05, the offset is 5 min: Late if LateThreshold is 10 min, Critical if it is
        // 3 min.
        if (offset <= TimeSpan.Zero)
            return PredictedFinishStatus.Early;

        if(order.LateThreshold >= offset)
            return PredictedFinishStatus.Late;

        return PredictedFinishStatus.Critical;
    }

    public TimeSpan GetFinishOffset(IOrder order)
    {
        var target = GetTargetTime(order);
        var effective = GetFinishTime(order);

        return effective - target;
    }

    public DateTimeOffset GetFinishTime(IOrder order)
    {
        var target = GetTargetTime(order);
        var now = _timeProvider.GetLocalNow();

        var expected = order.ExpectedFinishTime;
        // An unfinished order whose expected finish has passed is treated as finishing now, so its
        // offset keeps growing until it is ready or finished.
        var effective = expected < now ? now : expected;

        // A recorded ready time takes precedence over a finished time, and either one replaces the
        // prediction.
        if (order.ReadyTime.HasValue)
        {
            effective = order.ReadyTime.Value;
        }
        else if (order.FinishedTime.HasValue)
        {
            effective = order.FinishedTime.Value;
        }

        return effective;
    }

    /// <summary>
    /// Unlike the due time in OrderSorter, the last fallback here is the initial expected finish
    /// time itself.
    /// </summary>
    public DateTimeOffset GetTargetTime(IOrder order)
    {
        if (order.RequestedFinishTime.HasValue)
            return order.RequestedFinishTime.Value;
        
        if (order.TargetThreshold.HasValue)
            return order.Created + order.TargetThreshold.Value;

        return order.InitialExpectedFinishTime;
    }
}
