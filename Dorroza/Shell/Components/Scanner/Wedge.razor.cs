/*
 * Wraps a JavaScript scanner module driven by timing and length options. After the first render it
 * imports the module, creates a .NET reference the script can call back through, and starts
 * scanning if AutoStart is set. StartAsync and StopAsync switch this instance's session on and off
 * and track Active. Each value the script reports through OnBarcodeScanned is forwarded to the
 * OnScanned callback.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Microsoft.Extensions.Logging;

using Dorroza.Shell.Utilities;

namespace Dorroza.Shell.Components.Scanner;

public partial class Wedge : ComponentBase, IAsyncDisposable
{
    [Inject] private ILogger<Wedge> Logger { get; set; }
    [Inject] private IJSRuntime JS { get; set; }

    private IJSObjectReference? _module;
    private DotNetObjectReference<Wedge>? _dotNetRef;
    /// <summary>
    /// Passed to both start and stop so the script can tell this instance's session apart from
    /// others.
    /// </summary>
    private string _instanceId = Guid.NewGuid().ToString("N");

    [Parameter] public EventCallback<string> OnScanned { get; set; }

    [Parameter] public bool AutoStart { get; set; } = false;

    public bool Active { get; private set; }

    [Parameter] public int  InterKeyThresholdMs { get; set; } = 250; // generous by default
    [Parameter] public int  MinLength           { get; set; } = 60;
    [Parameter] public string[] CompleteOn      { get; set; } = new[] { "Enter", "Tab", "\n", "\r" };
    [Parameter] public int  IdleCompleteMs      { get; set; } = 250; // commit if no chars for N ms

    /// <summary>
    /// Becomes true only after the module import has succeeded, because the reference is created
    /// after the awaited import.
    /// </summary>
    public bool Initialized => _dotNetRef is not null;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (!firstRender)
            return;

        if (_module is null)
        {
            _module = await JS.InvokeAsync<IJSObjectReference>(
                "import",
                $"./_content/{AssemblyUtility.Name}/js/Components/Scanner/Wedge.js");
        }

        if (_dotNetRef is null)
        {
            _dotNetRef = DotNetObjectReference.Create(this);
        }

        if (AutoStart)
        {
            await StartAsync();
        }
    }

    public async Task StartAsync()
    {
        // Does nothing before the first render or while already running, so repeated calls do not
        // start a second session.
        if (_module is null || _dotNetRef is null || Active)
            return;

        // Anonymous object serialized to JavaScript with camel-cased property names.
        var options = new
        {
            interKeyThresholdMs = InterKeyThresholdMs,
            minLength = MinLength,
            completeOn = CompleteOn,
            idleCompleteMs = IdleCompleteMs
        };

        await _module.InvokeVoidAsync("start", _instanceId, _dotNetRef, options);

        // StateHasChanged lets markup that reads Active update even when this is called from
        // outside a UI event.
        Active = true;
        StateHasChanged();

        Logger.LogInformation("QR code scanner enabled.");
    }

    public async Task StopAsync()
    {
        if (_module is null || !Active)
            return;

        await _module.InvokeVoidAsync("stop", _instanceId);

        Active = false;
        StateHasChanged();

        Logger.LogInformation("QR code scanner disabled.");
    }

    /// <summary>
    /// Called from JavaScript through the .NET reference; the value is dropped if no OnScanned
    /// handler is bound.
    /// </summary>
    [JSInvokable]
    public async Task OnBarcodeScanned(string value)
    {
        if (OnScanned.HasDelegate)
        {
            await OnScanned.InvokeAsync(value);
        }
    }

    public async ValueTask DisposeAsync()
    {
        try
        {
            // Stopping and disposing the module are wrapped so that a failing JS runtime cannot
            // prevent the .NET reference from being released in finally.
            if (_module is not null)
            {
                await StopAsync();
                await _module.DisposeAsync();
            }
        }
        catch
        {
            // Ignore disposal issues
        }
        finally
        {
            _dotNetRef?.Dispose();
        }
    }
}
