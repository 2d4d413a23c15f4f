/*
 * Raises LayoutService.InvokeLayoutChanged whenever the current station reports opening, or
 * reports closing and is still closed when checked. Unlike the other Make layouts it ignores the
 * queue, so a close takes effect without waiting for in-progress items. The handler is attached in
 * OnInitialized and removed in Dispose.
 */
using Dorroza.Shell.Components;
using Dorroza.Shell.Services;
using Dorroza.Shell.Stations.Make.Metrics;
using Dorroza.Shell.Stations.Make.Monitors;
using Dorroza.Shell.Stations.Make.Released;
using Dorroza.Shell.Stations.Make.Services;
using Dorroza.Shell.Stations.Make.StationSummary;
using Dorroza.State;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Stations.Make;

public partial class LayoutStartOnly : BaseComponent
{
    [Inject]
    ILayoutService LayoutService { get; set; } = default!;

    protected override void OnInitialized()
    {
        base.OnInitialized();
        CurrentStation.IsOpenChanged += OnIsOpenChanged;
    }

    public override void Dispose()
    {
        CurrentStation.IsOpenChanged -= OnIsOpenChanged;
        base.Dispose();
    }

    private void OnIsOpenChanged(bool value)
    {
        if (value)
        {
            LayoutService.InvokeLayoutChanged();
            return;
        }

        EvaluateIsOpen();
    }

    private void EvaluateIsOpen()
    {
        // Re-reads IsOpen rather than trusting the event value, so nothing is raised if the
        // station has reopened in the meantime.
        if (CurrentStation.IsOpen)
        {
            return;
        }

        LayoutService.InvokeLayoutChanged();
    }
}
