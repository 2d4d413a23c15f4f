/*
 * Once the layout service reports it is initialized, marks the component visible and schedules a
 * re-render one second later through the action scheduler. Dispose unsubscribes from the event and
 * cancels that scheduled action.
 */
using Dorroza.Shell.Layout;
using Dorroza.Shell.Services;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Stations.Overwatch;

public partial class Layout : ComponentBase, IDisposable
{
    [Inject] private IActionScheduler ActionScheduler { get; set; } = null!;
    [Inject] private ILayoutService   LayoutService   { get; set; } = null!;

    private Guid? _token;

    private bool _visible = false;

    protected override void OnInitialized()
    {
        LayoutService.LayoutInitialized += OnLayoutInitialized;
    }

    public void Dispose()
    {
        LayoutService.LayoutInitialized -= OnLayoutInitialized;

        // _token is still null if the layout never initialized, so Cancel can be called with null.
        ActionScheduler.Cancel(_token);
    }

    private void OnLayoutInitialized()
    {
        _visible = true;

        // This token is just fired to force the renderer to draw
        _token = ActionScheduler.RunAt(DateTimeOffset.Now.AddSeconds(1), () => InvokeAsync(StateHasChanged));
    }
}
