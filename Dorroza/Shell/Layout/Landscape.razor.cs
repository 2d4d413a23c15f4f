/*
 * Lays out a landscape screen as a top bar above a scrolling body. In the top row, the left group
 * holds station and device controls, the caller's Metrics sit in the middle, and the clock and
 * network monitor are on the right. The caller's Filters follow that row. The bottom container
 * renders Body and forwards each scroll event to ScrollHandler. After the first render, the
 * component imports a JavaScript module and calls adjustLandscapeLayout with a spacing multiplier
 * derived from ScaleManager. It then passes the returned height to LayoutService.Initialized.
 * DisposeAsync releases the imported module.
 */
using Dorroza.Components.Device;
using Dorroza.Settings;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Components.Chips;
using Dorroza.Shell.Components.Display;
using Dorroza.Shell.Handlers;
using Dorroza.Shell.Monitors;
using Dorroza.Shell.Services;
using Dorroza.Shell.Utilities;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;

namespace Dorroza.Shell.Layout;

public class Landscape : ComponentBase, IAsyncDisposable
{
    /// <summary>
    /// These three fragments are supplied by the page using this layout. A null fragment renders
    /// nothing in its slot.
    /// </summary>
    [Parameter] public RenderFragment Body { get; set; }
    [Parameter] public RenderFragment Filters { get; set; }
    [Parameter] public RenderFragment Metrics { get; set; }

    [Inject] IScaleManager ScaleManager { get; set; }
    [Inject] IScrollHandler ScrollHandler { get; set; }
    [Inject] ILayoutService LayoutService { get; set; }
    [Inject] ISettingsService SettingsService { get; set; }
    [Inject] IJSRuntime JS { get; set; }

    private ElementReference _scrollContainer;
    /// <summary>
    /// Stays null until the first-render import finishes, and is set back to null by DisposeAsync.
    /// AdjustLayout depends on it already being set.
    /// </summary>
    private IJSObjectReference? _module;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "link");
        __builder.AddAttribute(1, "rel", "stylesheet");
        // The stylesheet URL is built from AssemblyUtility.Name so that it points at the library's
        // static assets under _content/{name}/.
        __builder.AddAttribute(2, "href", ("_content/" + Dorroza.Shell.Utilities.AssemblyUtility.Name + "/css/Layout/Landscape.css"));
        __builder.CloseElement();
        __builder.AddMarkupContent(3, "\n\n");
        __builder.OpenElement(4, "div");
        __builder.AddAttribute(5, "id", "top-container");
        __builder.AddAttribute(6, "class", (Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Dorroza.Shell.Utilities.CSSUtility.PlatformClass)));
        __builder.OpenComponent<global::Dorroza.Components.Device.KonStack>(7);
        __builder.AddComponentParameter(8, "Style", (object)"width: 100%");
        __builder.AddAttribute(9, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<global::Dorroza.Components.Device.KonStack>(10);
            __builder2.AddComponentParameter(11, "AlignItems", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<global::MudBlazor.AlignItems>>(global::MudBlazor.AlignItems.Center));
            __builder2.AddComponentParameter(12, "Justify", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<global::MudBlazor.Justify>>(global::MudBlazor.Justify.SpaceBetween));
            // StretchItems.Middle lets the items between the first and last children, here
            // whatever Metrics renders, grow to fill the width between the left and right groups.
            __builder2.AddComponentParameter(13, "StretchItems", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<global::MudBlazor.StretchItems>>(global::MudBlazor.StretchItems.Middle));
            __builder2.AddComponentParameter(14, "Row", (object)true);
            __builder2.AddAttribute(15, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<global::Dorroza.Components.Device.KonStack>(16);
                __builder3.AddComponentParameter(17, "AlignItems", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<global::MudBlazor.AlignItems>>(global::MudBlazor.AlignItems.Center));
                __builder3.AddComponentParameter(18, "Justify", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<global::MudBlazor.Justify>>(global::MudBlazor.Justify.FlexStart));
                __builder3.AddComponentParameter(19, "Row", (object)true);
                __builder3.AddComponentParameter(20, "Class", (object)"pl-2");
                __builder3.AddAttribute(21, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.OpenComponent<global::Dorroza.Shell.Components.Buttons.StationMenuButton>(22);
                    __builder4.CloseComponent();
                    __builder4.AddMarkupContent(23, "\n                ");
                    __builder4.OpenComponent<global::Dorroza.Shell.Components.Display.SiteAutomationIcon>(24);
                    __builder4.CloseComponent();
                    __builder4.AddMarkupContent(25, "\n                ");
                    __builder4.OpenComponent<global::Dorroza.Shell.Components.Display.DeviceName>(26);
                    __builder4.CloseComponent();
                    __builder4.AddMarkupContent(27, "\n                ");
                    __builder4.OpenComponent<global::Dorroza.Shell.Components.Chips.StationClosingChip>(28);
                    __builder4.CloseComponent();
                }
                ));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(29, "\n\n            ");
                __builder3.AddContent(30, Metrics);
                __builder3.AddMarkupContent(31, "\n\n            ");
                __builder3.OpenComponent<global::Dorroza.Components.Device.KonStack>(32);
                __builder3.AddComponentParameter(33, "AlignItems", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<global::MudBlazor.AlignItems>>(global::MudBlazor.AlignItems.Center));
                __builder3.AddComponentParameter(34, "Justify", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<global::MudBlazor.Justify>>(global::MudBlazor.Justify.FlexEnd));
                __builder3.AddComponentParameter(35, "Row", (object)true);
                __builder3.AddComponentParameter(36, "Class", (object)"pr-4");
                __builder3.AddAttribute(37, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.OpenElement(38, "div");
                    __builder4.AddAttribute(39, "class", "ml-4");
                    __builder4.OpenComponent<global::Dorroza.Shell.Components.Display.Clock>(40);
                    __builder4.CloseComponent();
                    __builder4.CloseElement();
                    __builder4.AddMarkupContent(41, "\n                ");
                    __builder4.OpenComponent<global::Dorroza.Shell.Monitors.NetworkMonitor>(42);
                    __builder4.CloseComponent();
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(43, "\n    ");
        __builder.AddContent(44, Filters);
        __builder.CloseElement();
        __builder.AddMarkupContent(45, "\n\n");
        __builder.OpenElement(46, "div");
        __builder.AddAttribute(47, "id", "bottom-container");
        __builder.AddAttribute(48, "class", (Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(BottomContainerClass)));
        // Every scroll event on the bottom container calls OnScrolled. Because this component is
        // the callback's receiver, each scroll also re-renders Landscape.
        __builder.AddAttribute(49, "onscroll", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.EventArgs>(this, OnScrolled));
        __builder.AddElementReferenceCapture(50, (__value) => {
            _scrollContainer = __value;
        }
        );
        __builder.OpenElement(51, "div");
        // scroll-snap-align: start snaps the body wrapper's top edge to the container. The 8px
        // side padding keeps Body content off the container edges.
        __builder.AddAttribute(52, "style", "scroll-snap-align: start; height: 100%; padding: 0 8px;");
        __builder.AddContent(53, Body);
        __builder.CloseElement();
        __builder.CloseElement();
    }

    /// <summary>
    /// Combines the fixed scrollbar class with the platform-specific class also used on the top
    /// container.
    /// </summary>
    private string BottomContainerClass => "scrollbar " + CSSUtility.PlatformClass;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // JavaScript interop is only usable after rendering, and the module is imported just once.
        // AdjustLayout must follow the import because it calls into _module.
        if (firstRender)
        {
            // Invoking "import" through IJSRuntime loads the ES module and returns a reference
            // used for the later calls.
            _module = await JS.InvokeAsync<IJSObjectReference>("import", $"./_content/{AssemblyUtility.Name}/js/Layout/Landscape.js");
            await AdjustLayout();
        }
    }

    public async ValueTask DisposeAsync()
    {
        if (_module != null)
        {
            // Disposing the module can throw, for example when the JavaScript side is no longer
            // reachable. Any exception is swallowed so that disposal completes and _module is
            // still cleared.
            try
            {
                await _module.DisposeAsync();
            }
            catch { }
            _module = null;
        }
    }

    /// <summary>
    /// The event arguments are ignored; only the fact that a scroll happened is reported.
    /// </summary>
    public void OnScrolled(EventArgs a) => ScrollHandler.Scrolled();

    /// <summary>
    /// Marked JSInvokable so a script holding a reference to this component can call it. It reports
    /// the height to LayoutService the same way AdjustLayout does.
    /// </summary>
    [JSInvokable]
    public void SetContainerHeight(int height) => LayoutService.Initialized(height);

    private async Task AdjustLayout()
    {
        // The multiplier stays 1.0 when scaling already changes pixel sizes. Otherwise it is the
        // scale percentage over 100: a Scale of 125 gives 1.25, and decimal division keeps that
        // value exact.
        decimal spacingMultiplier = 1.0m;

        if (!ScaleManager.ScaleAffectsPixels)
        {
            spacingMultiplier = ScaleManager.Scale / 100.0m;
        }

        // The module returns a height as an int. This call only happens in the first-render branch
        // after the import, so _module is non-null here.
        var height = await _module.InvokeAsync<int>("adjustLandscapeLayout", spacingMultiplier);

        // Uses the Initialized overload that takes a height, unlike Empty, which calls the
        // parameterless one.
        LayoutService.Initialized(height);
    }
}
