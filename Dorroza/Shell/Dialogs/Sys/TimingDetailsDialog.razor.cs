/*
 * Code-behind for a timing details dialog that reloads after layout changes. Bursts of changes are
 * debounced into one reload, which bumps a render key and re-renders.
 */
using Dorroza.Shell.Services;
using Dorroza.Threading;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Dialogs.Sys;

public partial class TimingDetailsDialog : IDisposable
{
    [Inject] private ILayoutService LayoutService { get; set; } = null!;
    [Inject] private IDebouncerFactory DebouncerFactory { get; set; } = null!;

    private int _renderKey;
    private IDebouncer _debouncer = null!;
    
    protected override void OnInitialized()
    {
        // The debouncer is created before the handler is attached, so the handler never sees it
        // unset.
        _debouncer = DebouncerFactory.Create();
        LayoutService.LayoutChanged += OnLayoutChanged;
    }

    public void Dispose()
    {
        LayoutService.LayoutChanged -= OnLayoutChanged;
        // Unsubscribing first means no new debounce can be queued while the debouncer is being
        // disposed.
        _debouncer.Dispose();
    }
    
    private void OnLayoutChanged() => _debouncer.Debounce(1000, Reload);

    private void Reload()
    {
        // Each reload produces a new key value, so anything keyed on it sees a change.
        _renderKey++;
        InvokeAsync(StateHasChanged);
    }
}
