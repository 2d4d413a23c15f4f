/*
 * Reports the browser window size to the layout service. After the first render it imports the
 * WindowMonitor.js module from this assembly's static content, then calls start with a .NET object
 * reference and the value 150. From then on the script calls WindowChanged. DisposeAsync calls
 * stop, ignoring any failure, then releases the object reference and the module.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Dorroza.Shell.Utilities;
using Dorroza.Shell.Services;

namespace Dorroza.Shell.Monitors;

public partial class WindowMonitor : ComponentBase, IAsyncDisposable
{
    [Inject]
    private ILayoutService LayoutService { get; set; } = null!;
    [Inject]
    private IJSRuntime JS { get; set; } = null!;

    private IJSObjectReference? _module;
    private DotNetObjectReference<WindowMonitor>? _objRef;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender is false)
            return;

        var module = await JS.InvokeAsync<IJSObjectReference>(
            "import",
            "./_content/" + AssemblyUtility.Name + "/js/Monitors/WindowMonitor.js");

        _module = module;

        _objRef = DotNetObjectReference.Create(this);
        await _module.InvokeVoidAsync("start", _objRef, 150);
    }

    [JSInvokable]
    public void WindowChanged(int height, int width, int? vvHeight, int? vvWidth)
    {
        // Visual viewport values win when they are sent. For example, height 800 with vvHeight 640
        // gives 640, while a null vvHeight gives 800.
        var newHeight = vvHeight ?? height;
        var newWidth = vvWidth ?? width;
        LayoutService.SetWindowSize(newHeight, newWidth);
    }

    public async ValueTask DisposeAsync()
    {
        try
        {
            if (_module is not null)
                await _module.InvokeVoidAsync("stop");
        }
        catch
        {
        }

        _objRef?.Dispose();

        if (_module is not null)
            await _module.DisposeAsync();
    }
}
