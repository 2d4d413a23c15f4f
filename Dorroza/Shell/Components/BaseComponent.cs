/*
 * Base class for shell components that injects shared services and routes renders through a render
 * coalescer. OnInitialized creates the coalescer bound to CoalescedRender. After that, ReRender
 * requests a render and ReRenderDebounced requests one with DebounceDelay. Subclasses that
 * override OnInitialized must call the base first, because RenderCoalescer is unset until then.
 * Dispose releases the coalescer. KonIcons holds SVG markup strings for icons.
 */
using Dorroza.Settings;
using Dorroza.Shell.Services;
using Dorroza.Shell.Utilities;
using Dorroza.State;
using MudBlazor;

namespace Dorroza.Shell.Components;

public abstract class BaseComponent : ComponentBase, IDisposable
{
    [Inject]
    internal IRenderCoalescerFactory RenderCoalescerFactory { get; set; } = default!;

    /// <summary>
    /// Assigned only in OnInitialized, so ReRender and ReRenderDebounced depend on initialization
    /// having run.
    /// </summary>
    internal RenderCoalescer RenderCoalescer = default!;

    /// <summary>
    /// The delay ReRenderDebounced hands to DebounceRender. Each instance can change it.
    /// </summary>
    internal int DebounceDelay = 200;

    [Inject]
    internal ISettingsService SettingsService { get; set; } = default!;

    [Inject]
    internal IState State { get; set; } = default!;

    [Inject]
    internal ICurrentDevice CurrentDevice { get; set; } = default!;

    [Inject]
    internal ICurrentStation CurrentStation { get; set; } = default!;

    /// <summary>
    /// Not read here. A new cascaded value still sets parameters, which re-renders the component
    /// under ComponentBase's default behaviour.
    /// </summary>
    [CascadingParameter(Name = "RefreshToken")]
    private Guid RefreshToken { get; set; }

    protected override void OnInitialized()
    {
        base.OnInitialized();

        RenderCoalescer = RenderCoalescerFactory.Create(CoalescedRender);
    }

    public virtual void Dispose()
    {
        RenderCoalescer.Dispose();
    }

    internal virtual void ReRenderDebounced()
    {
        RenderCoalescer.DebounceRender(DebounceDelay);
    }

    internal virtual void ReRender()
    {
        RenderCoalescer.RequestRender();
    }

    /// <summary>
    /// InvokeAsync runs StateHasChanged through the component's dispatcher, so the coalescer may
    /// call this from any thread.
    /// </summary>
    private Task CoalescedRender()
    {
        return InvokeAsync(StateHasChanged);
    }
}

/// <summary>
/// Arrow and ModifierParentItem hold only inner path elements, while BasketCheck and BasketFill
/// hold complete svg documents.
/// </summary>
internal class KonIcons
{
    public const string Arrow = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M12 4l-1.41 1.41L16.17 11H4v2h12.17l-5.58 5.59L12 20l8-8-8-8z\"/>";

    public const string ModifierParentItem = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M19 15l-6 6-1.42-1.42L15.17 16H4V4h2v10h9.17l-3.59-3.58L13 9l6 6z\"/>";

    public const string BasketCheck = """<svg xmlns="http://www.w3.org/2000/svg" viewBox="0 0 24 24"><title>basket-check-outline</title><path d="M21.63 16.27L17.76 20.17L16.41 18.8L15 20.22L17.75 23L23.03 17.68L21.63 16.27M14 15C14 16.1 13.1 17 12 17S10 16.1 10 15 10.9 13 12 13 14 13.9 14 15M13 20C13 19.66 13.04 19.33 13.09 19H5.5L3.31 11H20.7L19.86 14.07C20.54 14.17 21.18 14.37 21.76 14.68L22.97 10.27L23 10C23 9.45 22.55 9 22 9H17.21L12.83 2.44C12.64 2.16 12.32 2 12 2S11.36 2.16 11.17 2.45L6.79 9H2C1.45 9 1 9.45 1 10C1 10.09 1 10.18 1.04 10.27L3.58 19.54C3.81 20.38 4.58 21 5.5 21H13.09C13.04 20.67 13 20.34 13 20M12 4.8L14.8 9H9.2L12 4.8Z" /></svg>""";

    public const string BasketFill = """<svg xmlns="http://www.w3.org/2000/svg" viewBox="0 0 24 24"><title>basket-fill</title><path d="M3,2H6V5H3V2M6,7H9V10H6V7M8,2H11V5H8V2M17,11L12,6H15V2H19V6H22L17,11M7.5,22C6.72,22 6.04,21.55 5.71,20.9V20.9L3.1,13.44L3,13A1,1 0 0,1 4,12H20A1,1 0 0,1 21,13L20.96,13.29L18.29,20.9C17.96,21.55 17.28,22 16.5,22H7.5M7.61,20H16.39L18.57,14H5.42L7.61,20Z" /></svg>""";
}
