/*
 * Renders the "/Main" page: it loads shared styles and scripts, mounts the full set of monitor and
 * provider components once, and hosts a Container inside a CustomErrorBoundary. A NavigationLock
 * cancels every internal navigation, so the page stays on "/Main" after Loading navigates here.
 * When SettingsMonitor reports changed settings, the page raises a layout change through
 * ILayoutService if a reset is requested. Otherwise it refreshes the captured Container directly.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Components;
using Dorroza.Shell.Layout;
using Dorroza.Shell.Monitors;
using Dorroza.Shell.Services;
using Dorroza.Shell.Utilities;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace Dorroza.Shell;

[Route("/Main")]
public class Main : ComponentBase
{
    [Inject] ILayoutService LayoutService { get; set; }

    /// <summary>
    /// Assigned by the reference capture during rendering; it is null until the Container has been
    /// rendered for the first time.
    /// </summary>
    Container _container;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "link");
        builder.AddAttribute(1, "rel", "stylesheet");
        builder.AddAttribute(2, "href", $"_content/{AssemblyUtility.Name}/css/Main.css");
        builder.CloseElement();
        builder.OpenElement(3, "link");
        builder.AddAttribute(4, "rel", "stylesheet");
        builder.AddAttribute(5, "href", $"_content/{AssemblyUtility.Name}/css/common.css");
        builder.CloseElement();
        builder.OpenElement(6, "script");
        builder.AddAttribute(7, "src", $"_content/{AssemblyUtility.Name}/js/scripts.js");
        builder.CloseElement();

        builder.OpenComponent<ApplicationMonitor>(8);
        builder.CloseComponent();
        builder.OpenComponent<AudioPlayer>(9);
        builder.CloseComponent();
        builder.OpenComponent<ExceptionMonitor>(10);
        builder.CloseComponent();
        builder.OpenComponent<ErrorMonitor>(11);
        builder.CloseComponent();
        builder.OpenComponent<InitializingOverlay>(12);
        builder.CloseComponent();
        builder.OpenComponent<ThemeProvider>(13);
        builder.CloseComponent();
        builder.OpenComponent<OrderFailureMonitor>(14);
        builder.CloseComponent();
        builder.OpenComponent<PrinterMonitor>(15);
        builder.CloseComponent();
        builder.OpenComponent<SettingsMonitor>(16);
        builder.AddComponentParameter(17, "OnSettingsChanged", EventCallback.Factory.Create<bool>(this, OnSettingsChanged));
        builder.CloseComponent();
        builder.OpenComponent<ScaleMonitor>(18);
        builder.CloseComponent();
        builder.OpenComponent<ScanMonitor>(19);
        builder.CloseComponent();
        builder.OpenComponent<ScanResultMonitor>(20);
        builder.CloseComponent();
        builder.OpenComponent<UpgradeMonitor>(21);
        builder.CloseComponent();
        builder.OpenComponent<WindowMonitor>(22);
        builder.CloseComponent();
        // Internal navigation away from this page is always blocked by HandleNav.
        builder.OpenComponent<NavigationLock>(23);
        builder.AddComponentParameter(24, "OnBeforeInternalNavigation",
            EventCallback.Factory.Create<LocationChangingContext>(this, HandleNav));
        builder.CloseComponent();
        builder.OpenComponent<TimerProvider>(25);
        builder.CloseComponent();
        builder.OpenComponent<VirtualPrintMonitor>(26);
        builder.CloseComponent();

        builder.OpenComponent<CustomErrorBoundary>(27);
        builder.AddAttribute(28, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<Container>(29);
            // The captured reference is what lets OnSettingsChanged call Refresh on the live
            // Container instance.
            content.AddComponentReferenceCapture(30, value => _container = (Container)value);
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    void HandleNav(LocationChangingContext ctx) => ctx.PreventNavigation();

    /// <summary>
    /// With true, every layout listener is notified through the layout service; with false, only
    /// the Container is refreshed, which relies on it having been captured already.
    /// </summary>
    void OnSettingsChanged(bool resetLayout)
    {
        if (resetLayout)
        {
            LayoutService.InvokeLayoutChanged();
            return;
        }

        _container.Refresh();
    }
}
