/*
 * Calls ReRender when the station opens, or when it is closed and its queue has no items in
 * progress. Queue item status changes and open/closed changes both lead to the same check. Closing
 * therefore waits until the in-progress items are done before the layout is redrawn.
 */
using Dorroza.Shell.Components;
using Dorroza.Shell.Services;
using Dorroza.Shell.Stations.Make.Metrics;
using Dorroza.Shell.Stations.Make.Monitors;
using Dorroza.Shell.Stations.Make.Services;
using Dorroza.State;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Stations.Make;

public partial class LayoutFinishOnly : BaseComponent
{
    [Inject]
    ILayoutService LayoutService { get; set; } = default!;

    [Inject]
    ICurrentMakeStation CurrentMakeStation { get; set; } = default!;

    protected override void OnInitialized()
    {
        base.OnInitialized();

        CurrentMakeStation.Queue.ItemStatusChanged += OnItemStatusChanged;
        CurrentMakeStation.IsOpenChanged += OnIsOpenChanged;
    }

    public override void Dispose()
    {
        CurrentMakeStation.Queue.ItemStatusChanged -= OnItemStatusChanged;
        CurrentMakeStation.IsOpenChanged -= OnIsOpenChanged;

        base.Dispose();
    }

    private void OnItemStatusChanged(IMakeItem makeItem, Status status)
    {
        EvaluateIsOpen();
    }

    private void OnIsOpenChanged(bool value)
    {
        if (value)
        {
            // Opening redraws at once, with no queue check.
            ReRender();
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

        // If the station closes with 2 items in progress, nothing happens until later status
        // changes bring the count to 0.
        if (CurrentMakeStation.Queue.InProgressCount == 0)
        {
            ReRender();
        }
    }
}
