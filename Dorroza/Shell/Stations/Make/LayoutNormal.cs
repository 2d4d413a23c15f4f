/*
 * Raises LayoutService.InvokeLayoutChanged when the station opens, or when it is closed and its
 * queue has no items in progress. It derives from ComponentBase directly, so it implements
 * IDisposable itself. It subscribes in OnInitialized and unsubscribes in Dispose. Each queue item
 * status change re-runs the closed-and-drained check. Closing is only announced after the last
 * in-progress item changes status.
 */
using Dorroza.Shell.Services;
using Dorroza.Shell.Stations.Make.Metrics;
using Dorroza.Shell.Stations.Make.Monitors;
using Dorroza.Shell.Stations.Make.Released;
using Dorroza.Shell.Stations.Make.Services;
using Dorroza.Shell.Stations.Make.StationSummary;
using Dorroza.State;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Stations.Make;

public partial class LayoutNormal : ComponentBase, IDisposable
{
    [Inject]
    ICurrentMakeStation CurrentMakeStation { get; set; } = default!;

    [Inject]
    ICurrentDevice CurrentDevice { get; set; } = default!;

    [Inject]
    ILayoutService LayoutService { get; set; } = default!;

    protected override void OnInitialized()
    {
        CurrentMakeStation.Queue.ItemStatusChanged += OnItemStatusChanged;
        CurrentMakeStation.IsOpenChanged += OnIsOpenChanged;
    }

    public void Dispose()
    {
        CurrentMakeStation.Queue.ItemStatusChanged -= OnItemStatusChanged;
        CurrentMakeStation.IsOpenChanged -= OnIsOpenChanged;
    }

    private void OnItemStatusChanged(IMakeItem makeItem, Status status)
    {
        EvaluateIsOpen();
    }

    private void OnIsOpenChanged(bool value)
    {
        // An open station needs no queue check, so the layout change is raised immediately.
        if (value)
        {
            LayoutService.InvokeLayoutChanged();
            return;
        }

        EvaluateIsOpen();
    }

    private void EvaluateIsOpen()
    {
        if (CurrentMakeStation.IsOpen)
        {
            return;
        }

        // For example, a closed station with 1 item in progress raises nothing until that item's
        // status change drops the count to 0.
        if (CurrentMakeStation.Queue.InProgressCount == 0)
        {
            LayoutService.InvokeLayoutChanged();
        }
    }
}
