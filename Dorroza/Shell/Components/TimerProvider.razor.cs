/*
 * Loads a JavaScript timer module after the first render and calls start and then refreshNow; on
 * disposal it stops the module and releases it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

using Dorroza.Shell.Utilities;

namespace Dorroza.Shell.Components;

public partial class TimerProvider : ComponentBase, IAsyncDisposable
{
    [Inject] private IJSRuntime JS { get; set; }

    private IJSObjectReference? _module;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (!firstRender)
            return;

        _module = await JS.InvokeAsync<IJSObjectReference>(
            "import",
            $"./_content/{AssemblyUtility.Name}/js/Components/TimerProvider.js");

        await _module.InvokeVoidAsync("start");
        await _module.InvokeVoidAsync("refreshNow");
    }


    public async ValueTask DisposeAsync()
    {
        if (_module is null)
            return;

        // Each step has its own try, so a failed stop still lets the module be disposed; the field
        // is then nulled so a repeat call returns early.
        try { await _module.InvokeVoidAsync("stop"); } catch { /* ignore */ }
        try { await _module.DisposeAsync(); }         catch { /* ignore */ }
        _module = null;
    }
}
