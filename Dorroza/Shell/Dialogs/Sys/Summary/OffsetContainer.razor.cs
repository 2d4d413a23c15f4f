/*
 * Code-behind for a summary panel that re-renders whenever the state aggregator reports an offset
 * change. The event is attached in OnInitialized and detached in Dispose.
 */
using Dorroza.State.Services;
using Dorroza.State.Services.Offset;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Dialogs.Sys.Summary;

public partial class OffsetContainer : IDisposable
{
    [Inject] private IStateAggregator StateAggregator { get; set; } = null!;
    [Inject] private IOffsetService OffsetService { get; set; } = null!;
    
    protected override void OnInitialized()
    {
        StateAggregator.OffsetChanged += StateAggregator_OffsetChanged;
    }

    public void Dispose()
    {
        StateAggregator.OffsetChanged -= StateAggregator_OffsetChanged;
    }

    private void StateAggregator_OffsetChanged(object? sender, DateTimeOffset offset)
    {
        // The offset carried by the event is not stored here; only a marshalled re-render is
        // requested.
        InvokeAsync(StateHasChanged);
    }
}
