/*
 * Shows a warning chip with the StationClosing text while the current station is closed but its
 * queue still holds unfinished work. OnInitialized subscribes to the station's open/closed change
 * and, for an assigned station, to the status event of the queue that fits its type: expo orders,
 * fulfillment orders, or make items for any other type. Each handled event re-evaluates the cached
 * _workInProgress flag and asks for a debounced re-render, and Dispose removes the same handlers.
 */
using Dorroza.State;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Components.Chips;

public class StationClosingChip : BaseComponent
{
    /// <summary>
    /// Cached result of EvaluateInProgress, read by BuildRenderTree. It is true when any order or
    /// item in the station's queue is not yet finished or fulfilled.
    /// </summary>
    private Boolean _workInProgress;

    protected override void OnInitialized()
    {
        base.OnInitialized();

        CurrentStation.IsOpenChanged += OnIsOpenChanged;

        if (CurrentStation.IsAssigned)
        {
            switch (CurrentStation.Settings.Type)
            {
                case StationType.Expo:
                    State.GetExpoQueue(CurrentStation.Settings.Number).OrderStatusChanged += ExpoQueue_OrderStatusChanged;
                    break;
                case StationType.Fulfillment:
                    State.GetFulfillmentQueue(CurrentStation.Settings.Number).OrderStatusChanged += FulfillmentQueue_OrderStatusChanged;
                    break;
                default:
                    State.GetMakeQueue(CurrentStation.Settings.Number).ItemStatusChanged += MakeQueue_ItemStatusChanged;
                    break;
            }

            // Evaluated once at start, so a chip created while an assigned station is already
            // closed with work left shows right away.
            EvaluateInProgress();
        }
    }

    public override void Dispose()
    {
        CurrentStation.IsOpenChanged -= OnIsOpenChanged;

        // This switch mirrors the one in OnInitialized, so each handler is removed from the same
        // queue it was added to.
        if (CurrentStation.IsAssigned)
        {
            switch (CurrentStation.Settings.Type)
            {
                case StationType.Expo:
                    State.GetExpoQueue(CurrentStation.Settings.Number).OrderStatusChanged -= ExpoQueue_OrderStatusChanged;
                    break;
                case StationType.Fulfillment:
                    State.GetFulfillmentQueue(CurrentStation.Settings.Number).OrderStatusChanged -= FulfillmentQueue_OrderStatusChanged;
                    break;
                default:
                    State.GetMakeQueue(CurrentStation.Settings.Number).ItemStatusChanged -= MakeQueue_ItemStatusChanged;
                    break;
            }
        }

        base.Dispose();
    }

    private void OnIsOpenChanged(Boolean value)
    {
        EvaluateInProgress();
        ReRenderDebounced();
    }

    private void ExpoQueue_OrderStatusChanged(IExpoOrder order, Status status)
    {
        // Only changes to Finished are handled, and only while closed. The chip is hidden while
        // the station is open, and a finish is what can leave the station with no remaining work.
        if (!CurrentStation.IsOpen && (status == Status.Finished))
        {
            EvaluateInProgress();
            ReRenderDebounced();
        }
    }

    private void FulfillmentQueue_OrderStatusChanged(IFulfillmentOrder order)
    {
        // Same filter for fulfillment orders, where completion is the IsFulfilled flag rather than
        // a Status.
        if (!CurrentStation.IsOpen && (order.IsFulfilled))
        {
            EvaluateInProgress();
            ReRenderDebounced();
        }
    }

    private void MakeQueue_ItemStatusChanged(IMakeItem makeItem, Status status)
    {
        if (!CurrentStation.IsOpen && (status == Status.Finished))
        {
            EvaluateInProgress();
            ReRenderDebounced();
        }
    }

    private void EvaluateInProgress()
    {
        // Each scan stops at the first unfinished entry. An empty queue yields false, so the chip
        // disappears once the last entry is done.
        _workInProgress = CurrentStation.Settings.Type switch
        {
            StationType.Expo => State.GetExpoQueue(CurrentStation.Settings.Number).GetOrders().Any(i => i.Status != Status.Finished),
            StationType.Fulfillment => State.GetFulfillmentQueue(CurrentStation.Settings.Number).GetOrders().Any(i => !i.IsFulfilled),
            _ => (State.GetMakeQueue(CurrentStation.Settings.Number).GetItems().Any(i => i.Status != Status.Finished))
        };
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Open stations, and closed ones with no remaining work, render nothing.
        if (!CurrentStation.IsOpen && _workInProgress)
        {
            builder.OpenComponent<MudChip<String>>(0);
            builder.AddComponentParameter(1, "Color", Color.Warning);
            builder.AddComponentParameter(2, "Size", Size.Small);
            builder.AddComponentParameter(3, "Class", "mx-4");

            builder.AddAttribute(4, "ChildContent", (RenderFragment)((__builder2) =>
            {
                __builder2.AddContent(5, Resources.StationClosing);
            }));

            builder.CloseComponent();
        }
    }
}
