/*
 * Covers the screen with a blurred overlay showing a spinner and an initializing message while the
 * layout starts up. The overlay begins visible only when UpgradeService reports that no upgrade is
 * required. When LayoutService raises LayoutInitialized, the handler clears _visible and asks
 * ActionScheduler to run ReRender two seconds later. The cleared flag only takes effect on the
 * component's next render. The event subscription is made in OnInitialized and removed in Dispose.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Components;
using Dorroza.Shell.Services;
using Dorroza.Upgrade;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Layout;

public class InitializingOverlay : BaseComponent
{
    [Inject] private IActionScheduler ActionScheduler { get; set; }
    [Inject] private IUpgradeService UpgradeService { get; set; }
    [Inject] private ILayoutService LayoutService { get; set; }

    /// <summary>
    /// Decides whether MudOverlay is shown; its real starting value is set in OnInitialized before
    /// the first render.
    /// </summary>
    private bool _visible = false;
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Defines the loading-overlay class used below: a 20px backdrop blur with the spinner and
        // text centred by flexbox.
        __builder.AddMarkupContent(0, "<style>\n    .loading-overlay {\n        backdrop-filter: blur(20px);\n        display: flex;\n        justify-content: center;\n        align-items: center;\n    }\n</style>\n\n");
        __builder.OpenComponent<global::MudBlazor.MudOverlay>(1);
        __builder.AddComponentParameter(2, "Visible", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(_visible));
        __builder.AddComponentParameter(3, "Class", (object)"loading-overlay");
        // A z-index of 9999 keeps the overlay above the page content it covers.
        __builder.AddComponentParameter(4, "ZIndex", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(9999));
        __builder.AddAttribute(5, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<global::Dorroza.Components.Device.KonStack>(6);
            __builder2.AddComponentParameter(7, "AlignItems", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<global::MudBlazor.AlignItems>>(global::MudBlazor.AlignItems.Center));
            __builder2.AddAttribute(8, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<global::MudBlazor.MudProgressCircular>(9);
                __builder3.AddComponentParameter(10, "Indeterminate", (object)true);
                __builder3.AddComponentParameter(11, "Size", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Size>(global::MudBlazor.Size.Large));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(12, "\n        ");
                __builder3.OpenComponent<global::MudBlazor.MudText>(13);
                __builder3.AddComponentParameter(14, "Typo", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Typo>(global::MudBlazor.Typo.h5));
                __builder3.AddComponentParameter(15, "Class", (object)"mt-4");
                __builder3.AddAttribute(16, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.AddContent(17, global::Dorroza.Shell.Resources.InitializingUI);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        // The base class is initialized before this component subscribes and sets its own state.
        base.OnInitialized();

        // The handler stays attached to the service until Dispose removes it.
        LayoutService.LayoutInitialized += OnLayoutInitialized;

        // When an upgrade is required the overlay never appears, and OnLayoutInitialized has
        // nothing to do because _visible is already false.
        _visible = !UpgradeService.IsUpgradeRequired;
    }

    public override void Dispose()
    {
        // Detaching the handler stops the service from keeping this component alive and from
        // calling it after disposal.
        LayoutService.LayoutInitialized -= OnLayoutInitialized;

        base.Dispose();
    }

    private void OnLayoutInitialized()
    {
        // This guard makes the handler act only once: later LayoutInitialized events, or any event
        // while an upgrade is required, schedule no further render.
        if (_visible)
        {
            _visible = false;
            // The flag is cleared now, but the overlay only disappears when ReRender runs about
            // two seconds later, at DateTimeOffset.Now plus 2 s.
            ActionScheduler.RunAt(DateTimeOffset.Now.AddSeconds(2), ReRender);
        }
    }
}
