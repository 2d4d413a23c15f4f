/*
 * Renders the shell's root: MudBlazor's dialog, theme and snackbar providers, then a router that
 * shows the page matched to the current address or a not-found message. The theme and dark-mode
 * values come from the injected UI state each time the tree is built.
 */
using Dorroza.Shell.Services.UI;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Dorroza.Shell
{
    public class App : ComponentBase
    {
        [Inject]
        private IUIState UIState { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDialogProvider>(0);
            builder.CloseComponent();

            builder.OpenComponent<MudThemeProvider>(1);
            // Both theme values are read at render time, so a changed theme appears only after
            // this component renders again.
            builder.AddAttribute(2, "Theme", UIState.Theme.MudTheme);
            builder.AddAttribute(3, "IsDarkMode", UIState.Theme.Settings.DarkModeEnabled);
            builder.CloseComponent();

            builder.OpenComponent<MudSnackbarProvider>(4);
            builder.CloseComponent();

            builder.OpenComponent<Router>(5);
            // The router finds routable components in this assembly, such as Main at "/".
            builder.AddAttribute(6, "AppAssembly", typeof(App).Assembly);
            // Nested fragments get their own builder, so their sequence numbers restart at 0.
            builder.AddAttribute(7, "Found", (RenderFragment<RouteData>)(routeData => found =>
            {
                found.OpenComponent<RouteView>(0);
                found.AddAttribute(1, "RouteData", routeData);
                found.CloseComponent();
            }));
            builder.AddAttribute(8, "NotFound", (RenderFragment)(notFound =>
            {
                notFound.OpenComponent<PageTitle>(0);
                notFound.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(0, "Not found")));
                notFound.CloseComponent();
                notFound.AddMarkupContent(2, "<p role=\"alert\">You must be lost, there's nothing at this address.</p>");
            }));
            builder.CloseComponent();
        }
    }
}
