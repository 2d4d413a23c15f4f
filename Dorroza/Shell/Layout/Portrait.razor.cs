/*
 * Code-behind for the portrait layout that exposes named render fragment slots for its markup.
 * After the first render it imports a JavaScript module and calls adjustPortraitLayout with a
 * scale factor, then tells LayoutService the layout is initialized. The module reference is held
 * from that import until DisposeAsync releases it.
 */
using Dorroza.Settings;
using Dorroza.Shell.Utilities;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Dorroza.Shell.Layout;

public partial class Portrait: IAsyncDisposable
{
    // Hard Injections

    [Inject]
    private IScaleManager ScaleManager { get; set; } = default!;

    // Soft Injections

    [Inject]
    private Services.ILayoutService LayoutService { get; set; } = default!;

    [Inject]
    private ISettingsService SettingsService { get; set; } = default!;

    [Inject]
    private IJSRuntime JS { get; set; } = default!;

    // Parameters

    [Parameter]
    public bool StyleScrollbar { get; set; } = true;

    [Parameter]
    public RenderFragment? Middle { get; set; }

    [Parameter]
    public RenderFragment? MetricsBanner { get; set; }

    [Parameter]
    public RenderFragment? StationSummary { get; set; }

    [Parameter]
    public RenderFragment? Filters { get; set; }

    [Parameter]
    public RenderFragment? Bottom { get; set; }

    [Parameter]
    public RenderFragment? Metrics { get; set; }

    // Locals

    private IJSObjectReference? _module;

    /// <summary>
    /// Any exception from disposing the module is swallowed, so teardown continues when the
    /// JavaScript side is already gone. Clearing the field makes a second call do nothing.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        if (_module is not null)
        {
            try
            {
                await _module.DisposeAsync();
            }
            catch
            {
            }

            _module = null;
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // JS interop is only usable once the component has rendered, so the import and the
        // adjustment run once, on the first render. AdjustLayout relies on _module having been set
        // here.
        if (firstRender)
        {
            _module = await JS.InvokeAsync<IJSObjectReference>("import", $"./_content/{AssemblyUtility.Name}/js/Layout/Portrait.js");
            await AdjustLayout();
        }
    }

    private string GetMiddleClass()
    {
        // With no platform class and StyleScrollbar true, the result is " scrollbar", with a
        // leading space.
        var cssClass = CSSUtility.PlatformClass ?? "";

        if (StyleScrollbar)
        {
            cssClass += " scrollbar";
        }

        return cssClass;
    }

    private async Task AdjustLayout()
    {
        decimal scale = 1.0m;

        // A real factor is passed only when the scale does not already affect pixels; for example,
        // a Scale of 125 gives 1.25, and otherwise 1.0 is sent.
        if (!ScaleManager.ScaleAffectsPixels)
        {
            scale = (decimal)ScaleManager.Scale / 100.0m;
        }

        await _module!.InvokeVoidAsync("adjustPortraitLayout", scale);
        // Called only after the JavaScript adjustment has finished, so LayoutService is told of an
        // already adjusted layout.
        LayoutService.Initialized();
    }
}
