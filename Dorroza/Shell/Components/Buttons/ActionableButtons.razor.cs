/*
 * Shows two fixed floating buttons at the bottom left and bottom right of the page. Each button is
 * labelled with the size of its id list (_leftIds or _rightIds), and clicking it scrolls to the
 * first id in that list. Item-change events from the queue service, scroll events from the scroll
 * handler and the first render all schedule EvaluateAsync through one shared debouncer.
 * EvaluateAsync reads the ids visible in the bottom container from a JavaScript module and hands
 * them, with the service's left and right ids and the component's own lists, to
 * ActionableCalculator.SetIdsOutsideViewport before re-rendering. The module is imported only
 * after the first render, so earlier evaluations see an empty visible set and stepped scrolling is
 * skipped.
 */
using System.ComponentModel.DataAnnotations;
using Dorroza.Shell.Calculators;
using Dorroza.Shell.Extensions;
using Dorroza.Shell.Handlers;
using Dorroza.Shell.Services;
using Dorroza.Shell.Utilities;
using Dorroza.Threading;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;

namespace Dorroza.Shell.Components.Buttons;

/// <summary>
/// T only selects which IActionableQueueItemsService is injected; no T values are handled in this
/// class.
/// </summary>
public class ActionableButtons<T> : BaseComponent, IDisposable, IAsyncDisposable
{
    /// <summary>
    /// The same container element is used both for reading visible ids and for stepped scrolling.
    /// </summary>
    private const string ContainerId = "bottom-container";
    [Inject] private IActionableCalculator ActionableCalculator { get; set; } = null!;
    [Inject] private IScrollUtility ScrollUtility { get; set; } = null!;
    [Inject] private IDebouncerFactory DebouncerFactory { get; set; } = null!;
    [Inject] private IRenderTracker RenderTracker { get; set; } = null!;
    [Inject] private IJSRuntime JS { get; set; } = null!;
    [Inject] private ILayoutService LayoutService { get; set; } = null!;
    [Inject] private IScrollHandler ScrollHandler { get; set; } = null!;
    [Inject] private IActionableQueueItemsService<T> ActionableQueueItemsService { get; set; } = null!;
    /// <summary>
    /// Nothing in this class writes these lists except by passing them to
    /// ActionableCalculator.SetIdsOutsideViewport in EvaluateAsync. The render reads their counts,
    /// and the scroll methods target their first entry.
    /// </summary>
    private readonly List<Guid> _leftIds = [];
    private readonly List<Guid> _rightIds = [];
    /// <summary>
    /// Delay given to the debouncer for item changes, the first render and ordinary scrolls; the
    /// first scroll event after a button click uses 0 instead.
    /// </summary>
    private int _debounceDelay = 2000;

    /// <summary>
    /// _js is assigned and _initialized raised together in the first OnAfterRenderAsync, and both
    /// JavaScript callers check them plus _disposed before invoking anything.
    /// </summary>
    private IJSObjectReference? _js;
    private bool _initialized;
    /// <summary>
    /// Raised by a scroll button and cleared by the next OnScrolled event, which then evaluates
    /// without delay.
    /// </summary>
    private bool _clicked;
    private bool _disposed;
    private DotNetObjectReference<ActionableButtons<T>>? _objectReference;
    private IDebouncer _debouncer = null!;
    
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // With no left ids, a disabled small button with no icon or label holds the bottom-left
        // spot. Otherwise an enabled button shows the icon and the count, so three ids give the
        // label "3".
        if (_leftIds.Count == 0)
        {
            __builder.OpenComponent<MudFab>(0);
            __builder.AddComponentParameter(1, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ScrollLeftAsync)));
            __builder.AddComponentParameter(2, "Disabled", true);
            __builder.AddComponentParameter(3, "Ripple", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
            __builder.AddComponentParameter(4, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Size>(Size.Small));
            __builder.AddComponentParameter(5, "Style", "position: fixed; bottom: 16px; left: 12px; z-index: 1000;");
            __builder.CloseComponent();
        }
        else
        {
            __builder.OpenComponent<MudFab>(6);
            __builder.AddComponentParameter(7, "StartIcon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>"));
            __builder.AddComponentParameter(8, "Color", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Color>(Color.Success));
            __builder.AddComponentParameter(9, "Label", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(_leftIds.Count.ToString()));
            __builder.AddComponentParameter(10, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ScrollLeftAsync)));
            __builder.AddComponentParameter(11, "Ripple", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
            __builder.AddComponentParameter(12, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Size>(Size.Small));
            __builder.AddComponentParameter(13, "Class", "pr-4 pl-1");
            __builder.AddComponentParameter(14, "Style", "position: fixed; bottom: 16px; left: 12px; z-index: 1000;");
            __builder.CloseComponent();
        }
        
        // Same choice for the right side; the return after the disabled button skips the enabled
        // variant below.
        if (_rightIds.Count == 0)
        {
            __builder.OpenComponent<MudFab>(15);
            __builder.AddComponentParameter(16, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ScrollRightAsync)));
            __builder.AddComponentParameter(17, "Disabled", true);
            __builder.AddComponentParameter(18, "Ripple", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
            __builder.AddComponentParameter(19, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Size>(Size.Small));
            __builder.AddComponentParameter(20, "Style", "position: fixed; bottom: 16px; right: 12px; z-index: 1000;");
            __builder.CloseComponent();
            return;
        }
        __builder.OpenComponent<MudFab>(21);
        __builder.AddComponentParameter(22, "EndIcon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 4l-1.41 1.41L16.17 11H4v2h12.17l-5.58 5.59L12 20l8-8z\"/>"));
        __builder.AddComponentParameter(23, "Color", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Color>(Color.Success));
        __builder.AddComponentParameter(24, "Label", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(_rightIds.Count.ToString()));
        __builder.AddComponentParameter(25, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ScrollRightAsync)));
        __builder.AddComponentParameter(26, "Ripple", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
        __builder.AddComponentParameter(27, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Size>(Size.Small));
        __builder.AddComponentParameter(28, "Class", "pl-4 pr-1");
        __builder.AddComponentParameter(29, "Style", "position: fixed; bottom: 16px; right: 12px; z-index: 1000;");
        __builder.CloseComponent();
    }
    protected override void OnInitialized()
    {
        base.OnInitialized();

        // The debouncer is created before either subscription, so any event raised after
        // subscribing already has a debouncer to use.
        _debouncer = DebouncerFactory.Create();
        _objectReference = DotNetObjectReference.Create(this);

        ActionableQueueItemsService.Changed += OnActionableItemsChanged;
        ScrollHandler.OnScrolled += OnScrolledAsync;
    }
    public override void Dispose()
    {
        // _disposed is set first so JavaScript calls checking it afterwards return early; removing
        // both handlers stops the services from calling back into this instance.
        _disposed = true;

        ActionableQueueItemsService.Changed -= OnActionableItemsChanged;
        ScrollHandler.OnScrolled -= OnScrolledAsync;

        _objectReference?.Dispose();
        _objectReference = null;
        
        _debouncer.Dispose();
        
        base.Dispose();
    }
    public async ValueTask DisposeAsync()
    {
        // The synchronous cleanup runs here too, because only this method is called when both
        // dispose interfaces are implemented.
        if (!_disposed) { Dispose(); }

        _disposed = true;

        // Exceptions for an already disposed module or a disconnected circuit are swallowed so
        // disposal still completes when the JavaScript side is gone.
        if (_js is not null)
        {
            try { await _js.DisposeAsync(); }
            catch (ObjectDisposedException) { }
            catch (JSDisconnectedException) { }
            _js = null;
        }
    }
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Only the first render imports the module, from the static content path of the assembly
        // named by AssemblyUtility.Name, and schedules the first evaluation; later renders do
        // nothing here.
        if (!firstRender) { return; }
        
        var module = await JS.InvokeAsync<IJSObjectReference>("import", $"./_content/{AssemblyUtility.Name}/js/scrollHelper.js");
        _js = module;
        // Set only after _js is assigned, so a check that passes on the flag also has a module.
        _initialized = true;
        
        // The first evaluation still waits the full debounce delay.
        _debouncer.Debounce(_debounceDelay, () => InvokeAsync(EvaluateAsync));
    }

    /// <summary>
    /// InvokeAsync runs EvaluateAsync and its re-render on the renderer's synchronization context,
    /// whatever context the debouncer invokes the callback from.
    /// </summary>
    private void OnActionableItemsChanged() => _debouncer.Debounce(_debounceDelay, () => InvokeAsync(EvaluateAsync));

    /// <summary>
    /// Visible ids are read from the page first, then the service's left and right ids. All of them
    /// go to the calculator together with _leftIds and _rightIds, and ReRender then redraws the
    /// buttons from those two lists.
    /// </summary>
    private async Task EvaluateAsync()
    {
        var scrollData = await GetScrollInfoAsync();
        var (leftIds, rightIds) = ActionableQueueItemsService.GetData();
        ActionableCalculator.SetIdsOutsideViewport(leftIds, rightIds, scrollData, _leftIds, _rightIds);
        ReRender();
    }

    private async Task<ActionableScrollInfo> GetScrollInfoAsync()
    {
        // Before the module exists, or after disposal, an empty set with both edge flags false is
        // returned without calling JavaScript.
        if (!_initialized || _disposed || _js == null) { return new (new HashSet<Guid>(), false, false); }
        
        var result = await _js.InvokeAsync<ScrollInfoJs>("getVisibleIds", ContainerId);
        var idsRaw = result.VisibleIds;
        
        // An empty id array skips building the set but keeps the edge flags reported by
        // JavaScript.
        if (idsRaw.Length == 0) { return new (new HashSet<Guid>(), result.IsAtLeft, result.IsAtRight); }
        
        // Strings that are not valid GUIDs are dropped and duplicates collapse, so the input [g,
        // "x", g] yields a set holding only g.
        var ids = new HashSet<Guid>(idsRaw.Length);
        
        foreach (var s in idsRaw)
        {
            if (Guid.TryParse(s, out var id))
            {
                ids.Add(id);
            }
        }
        
        return new (ids, result.IsAtLeft, result.IsAtRight);
    }

    private async Task OnScrolledAsync()
    {
        if (_clicked) //if clicked the intended target will already have been scrolled to so we refresh and go
        {
            _debouncer.Debounce(0, () => InvokeAsync(EvaluateAsync));
            // Clearing the flag limits the zero delay to the first scroll event after a click.
            _clicked = false;
            return;
        }
        
        _debouncer.Debounce(_debounceDelay, () => InvokeAsync(EvaluateAsync)); //if not click, we debounce to combat mass emission of this event
    }

    private async Task ScrollLeftAsync()
    {
        // Set before any scrolling, so the scroll events this click produces take the zero-delay
        // path.
        _clicked = true;
        // FirstOrDefault gives Guid.Empty for an empty list, so the check below turns a click with
        // no left ids into a no-op apart from setting _clicked.
        var id = _leftIds.FirstOrDefault();
        
        if (id != Guid.Empty)
        {
            // If the target is not rendered yet, JavaScript first steps backward through the
            // container so that ScrollToAsync has an element to reach.
            if (!RenderTracker.IsRendered(id))
            {
                await ScrollUntilVisibleAsync(id, "backward");
            }
            
            await ScrollUtility.ScrollToAsync(id, new ("smooth", "center", "center"));
        }
    }

    /// <summary>
    /// Mirror of ScrollLeftAsync for _rightIds, stepping forward instead of backward.
    /// </summary>
    private async Task ScrollRightAsync()
    {
        _clicked = true;
        var id = _rightIds.FirstOrDefault();

        if (id != Guid.Empty)
        {
            if (!RenderTracker.IsRendered(id))
            {
                await ScrollUntilVisibleAsync(id, "forward"); // the element wont be rendered so we use a until visible scroll, just to be sure
            }
            
            await ScrollUtility.ScrollToAsync(id, new ("smooth", "center", "center")); // finally gracefully scroll once its rendered
        }
    }

    private async Task ScrollUntilVisibleAsync(Guid id, string direction)
    {
        // Same guard as GetScrollInfoAsync; when it returns early, the caller goes straight on to
        // ScrollToAsync.
        if (!_initialized || _disposed || _js == null) { return; } 
        
        // The step limit follows the window width, so a width of 1280 allows up to 1280 steps of
        // 60 with a delay of 300 between them, all passed as one options object.
        var maxSteps = LayoutService.WindowWidth;
        var options = new { maxSteps, stepSize = 60, delay = 300, direction };
        // The element is matched on its data-id attribute, using the Guid's default lowercase
        // hyphenated text form.
        await _js.InvokeAsync<ScrollResultJs>("scrollUntilVisible", ContainerId, $"[data-id=\"{id}\"]", options);
    }
    /// <summary>
    /// Shape the scrollUntilVisible result is deserialized into.
    /// </summary>
    private record ScrollResultJs(bool Found, bool ReachedEnd, int Steps, double Pos, string Reason);

    /// <summary>
    /// Receives the getVisibleIds result; VisibleIds starts as an empty array and both edge flags
    /// default to false.
    /// </summary>
    private sealed class ScrollInfoJs
    {
        public string[] VisibleIds { get; set; } = [];
        public bool IsAtLeft { get; set; }
        public bool IsAtRight { get; set; }
    }
}
