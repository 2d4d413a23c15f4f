/*
 * Turns item and order lifecycle callbacks into station performance metrics. Each public handler
 * filters out canceled, unstarted or otherwise excluded work, derives durations through the
 * injected duration calculator, and hands them to the metrics object of the relevant station.
 * Metrics come from the state resolved from the service provider on every call, so no metrics
 * object is held between calls. Recall handlers rebuild the figures from the prior finish time
 * with the same formulas as the finish handlers, and pass false where the finish handlers pass
 * true.
 */
namespace Dorroza.State.Processing;

using Dorroza.Services;
using Dorroza.State.Commands;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;

// internal implementation (not part of public API)
internal class ActivityTracker : IActivityTracker
{
    private readonly IDurationCalculator _durationCalculator;
    private readonly IServiceProvider _serviceProvider;

    public ActivityTracker(IDurationCalculator durationCalculator, IServiceProvider serviceProvider)
    {
        _durationCalculator = durationCalculator;
        _serviceProvider = serviceProvider;
    }

    /// <summary>
    /// A rejection at expo is recorded against the stations that finished the feeding make items,
    /// not against the expo station itself.
    /// </summary>
    public void OnExpoItemRejected(IExpoItemInternal expoItem)
    {
        UpdateMakeItemAccuracyForRejection(expoItem);
    }

    public void OnExpoOrderFinished(IExpoOrderInternal expoOrder)
    {
        // Canceled or never-started orders record nothing; the IsStarted check is what makes the
        // StartedTime dereference below hold, and FinishedTime must be set once the order has
        // finished.
        if (expoOrder.IsCanceled || !expoOrder.IsStarted)
        {
            return;
        }
        // Available time runs from the point chosen by GetStartTime to the actual finish, while
        // estimated time runs from the start to the expected finish; true marks a finish.
        int availableDuration = _durationCalculator.CalculateDuration(GetStartTime(expoOrder), expoOrder.FinishedTime!.Value);
        int estimatedDuration = _durationCalculator.CalculateDuration(expoOrder.StartedTime!.Value, expoOrder.ExpectedFinishTime);
        var metrics = GetMetrics(expoOrder.Station);
        metrics.UpdateOrderMetrics(availableDuration, estimatedDuration, true);
    }

    public void OnExpoOrderRecalled(IExpoOrderInternal expoOrder, DateTimeOffset priorFinishedTime, int priorFinishedStation)
    {
        // Only a recall at the same station where the order finished is recorded; if the order has
        // moved to another station, nothing is passed to any metrics.
        if (!expoOrder.IsStarted || expoOrder.Station != priorFinishedStation)
        {
            return;
        }
        int availableDuration = _durationCalculator.CalculateDuration(GetStartTime(expoOrder), priorFinishedTime);
        int estimatedDuration = _durationCalculator.CalculateDuration(expoOrder.StartedTime!.Value, expoOrder.ExpectedFinishTime);
        var metrics = GetMetrics(expoOrder.Station);
        metrics.UpdateOrderMetrics(availableDuration, estimatedDuration, false);
    }

    public void OnMakeItemFinished(IMakeItemInternal makeItem)
    {
        // Previously rejected items are excluded along with canceled and unstarted ones, so their
        // rework time does not enter the make timing figures.
        if (makeItem.IsCanceled || !makeItem.IsStarted || makeItem.WasPreviouslyRejected)
        {
            return;
        }
        // Actual time is measured from start to finish, while the estimate is the item's own
        // Duration rather than a calculated span.
        int actualDuration = _durationCalculator.CalculateDuration(makeItem.StartedTime!.Value, makeItem.FinishedTime!.Value);
        int estimatedDuration = makeItem.Duration;
        var metrics = GetMetrics(makeItem.Station);
        metrics.UpdateMakeItemMetrics(actualDuration, estimatedDuration, true);
    }

    public void OnMakeItemRecalled(IMakeItemInternal makeItem, DateTimeOffset priorFinishedTime, int priorFinishedStation)
    {
        // Uses the same filter as OnMakeItemFinished without the IsCanceled check, and also
        // requires the item to still be at the station where it finished.
        if (!makeItem.IsStarted || makeItem.WasPreviouslyRejected || makeItem.Station != priorFinishedStation)
        {
            return;
        }
        int actualDuration = _durationCalculator.CalculateDuration(makeItem.StartedTime!.Value, priorFinishedTime);
        int estimatedDuration = makeItem.Duration;
        var metrics = GetMetrics(makeItem.Station);
        metrics.UpdateMakeItemMetrics(actualDuration, estimatedDuration, false);
    }

    public void OnMakeItemStarted(IMakeItemInternal makeItem)
    {
        if (makeItem.IsCanceled)
        {
            return;
        }
        var metrics = GetMetrics(makeItem.Station);
        // Capacity and reaction time are both recorded on the station the item started on.
        UpdateCapacity(makeItem, metrics);
        UpdateReactionTime(makeItem, metrics);
    }

    private IStationMetricsInternal GetMetrics(int station)
    {
        // The state is resolved on each call, so metrics always belong to the day part the current
        // state exposes.
        var state = _serviceProvider.GetRequiredService<IStateInternal>();
        return state.DayPartInternal.GetStationMetricsInternal(station);
    }

    private static DateTimeOffset GetStartTime(IExpoOrderInternal expoOrder)
    {
        // Without a requested finish time the clock starts at order creation; with one it starts
        // at release, which must then have happened.
        if (!expoOrder.Order.RequestedFinishTime.HasValue)
        {
            return expoOrder.Order.Created;
        }
        return expoOrder.ReleasedTime!.Value;
    }

    private static IOrderItemWorkflowInternal GetWorkflow(IProductionItemInternal productionItem)
    {
        return productionItem.OrderItemInternal.WorkflowInternal;
    }

    private void UpdateCapacity(IMakeItemInternal makeItem, IStationMetricsInternal metrics)
    {
        var makeQueue = _serviceProvider.GetRequiredService<IStateInternal>().GetMakeQueueInternal(makeItem.Station, false);
        // A missing queue counts as zero items in progress, and the timestamp is the current UTC
        // wall clock rather than the command's time.
        int inProgressCount = makeQueue?.InProgressCount ?? 0;
        metrics.UpdateCapacity(inProgressCount, DateTimeOffset.UtcNow);
    }

    private void UpdateMakeItemAccuracyForRejection(IExpoItemInternal expoItem)
    {
        // Only make steps of the expo item's own workflow are visited, not those of its modifier
        // items.
        foreach (var step in GetWorkflow(expoItem).Steps.Where(i => i.StationType == StationType.Make))
        {
            var makeItem = (IMakeItemInternal)step.StationItem;
            // Make items with no finishing station are skipped; the correction goes to the station
            // that finished the item, which may differ from its current station.
            if (makeItem.FinishedStation != null)
            {
                var metrics = GetMetrics(makeItem.FinishedStation!.Value);
                metrics.UpdateMakeItemAccuracyForRejection(makeItem.Id);
            }
        }
    }

    private void UpdateReactionTime(IMakeItemInternal makeItem, IStationMetricsInternal metrics)
    {
        // Reaction time spans release to start, so both times must already be set when a start is
        // reported.
        int reactionTime = _durationCalculator.CalculateDuration(makeItem.ReleasedTime!.Value, makeItem.StartedTime!.Value);
        metrics.UpdateReactionTime(reactionTime);
    }
}
