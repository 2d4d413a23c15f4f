/*
 * Shows a full-viewport panel for when the UI is disabled: an icon, the localized message in the
 * theme's disabled text color, a large button that calls LayoutService.EnableUI, and a
 * finish-all-orders button when FunctionsConfiguration.FinishAll is set. When initialized it
 * subscribes to LayoutService.LayoutInitialized. Each time that event fires, it asks
 * ActionScheduler to call ReRender one second later and keeps the returned token. Dispose removes
 * the subscription and cancels the kept token.
 */
using System;
using Dorroza.Shell.Services;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Layout.Components;

public class UIDisabled : Dorroza.Shell.Components.BaseComponent
{
    /// <summary>
    /// Token of the most recent scheduled re-render. It is null until LayoutInitialized first
    /// fires, and each later event overwrites it, so Dispose cancels only the latest one.
    /// </summary>
    private Guid? _token;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "pa-0 ma-0 justify-center align-content-center");
        // The panel is sized to the viewport with both vh and dvh units. Together with the
        // centering classes, this places the stack in the middle of the screen.
        __builder.AddAttribute(2, "style", "width: 100%; height: 100vh; min-height: 100dvh;");
        __builder.OpenComponent<global::MudBlazor.MudStack>(3);
        __builder.AddComponentParameter(4, "AlignItems", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<global::MudBlazor.AlignItems>>(new global::System.Nullable<global::MudBlazor.AlignItems>(global::MudBlazor.AlignItems.Center)));
        __builder.AddComponentParameter(5, "Class", "my-8");
        // The icon, message and buttons are stacked vertically and centered horizontally by the
        // MudStack settings above.
        __builder.AddAttribute(6, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
        {
            __builder2.OpenComponent<global::MudBlazor.MudIcon>(7);
            __builder2.AddComponentParameter(8, "Icon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>("<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M23 16c0 1.1-.9 2-2 2h-1l-2-2h3V4H6L4 2h17c1.1 0 2 .9 2 2v12zm-5.5 2l-2-2zm-2.6 0l6 6 1.3-1.3-4.7-4.7-2-2L1.2 1.8 0 3.1l1 1V16c0 1.1.9 2 2 2h7v2H8v2h8v-2h-2v-2h.9zM3 16V6.1l9.9 9.9H3z\"/>"));
            __builder2.AddComponentParameter(9, "Style", "font-size: 9rem; opacity: 0.5;");
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(10, "\n        ");
            __builder2.OpenComponent<global::MudBlazor.MudText>(11);
            __builder2.AddComponentParameter(12, "Class", "mb-8");
            __builder2.AddComponentParameter(13, "Style", "color: var(--mud-palette-text-disabled);");
            __builder2.AddComponentParameter(14, "Typo", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Typo>(global::MudBlazor.Typo.h4));
            __builder2.AddAttribute(15, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenElement(16, "b");
                // The message text comes from the localized resources.
                __builder3.AddContent(17, Resources.UIDisabled);
                __builder3.CloseElement();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(18, "\n        ");
            __builder2.OpenComponent<global::Dorroza.Shell.Components.Buttons.DelayButton>(19);
            __builder2.AddComponentParameter(20, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Variant>(global::MudBlazor.Variant.Filled));
            __builder2.AddComponentParameter(21, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(global::MudBlazor.Color.Success));
            __builder2.AddComponentParameter(22, "Size", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Size>(global::MudBlazor.Size.Large));
            // The callback is created with this component as its receiver. The handler only asks
            // the layout service to enable the UI.
            __builder2.AddComponentParameter(23, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
            () =>
            {
            LayoutService.EnableUI();
            }
            )));
            __builder2.AddComponentParameter(24, "Class", "py-4 px-12");

            __builder2.AddAttribute(25, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                // The button label is uppercased using the current culture, because ToUpper is
                // called without a culture argument.
                __builder3.AddContent(26, Resources.Enable.ToUpper());
            }
            ));
            __builder2.CloseComponent();

            // The flag is read again on every render, so a change only shows after the next
            // render.
            if (FunctionsConfiguration.FinishAll)
            {
            __builder2.OpenComponent<global::Dorroza.Shell.Components.Buttons.FinishAllOrdersButton>(27);
            __builder2.AddComponentParameter(28, "Class", "pa-4 my-4");
            __builder2.CloseComponent();
            }
        }
        ));
        __builder.CloseComponent();
        __builder.CloseElement();
    }

    /// <summary>
    /// Subscribing here requires the unsubscribe in Dispose, so the layout service keeps no handler
    /// on a disposed component.
    /// </summary>
    protected override void OnInitialized()
    {
        base.OnInitialized();
        LayoutService.LayoutInitialized += OnLayoutInitialized;
    }

    public override void Dispose()
    {
        // Unsubscribe first so no new re-render can be scheduled, then cancel the one that may
        // still be pending.
        LayoutService.LayoutInitialized -= OnLayoutInitialized;
        ActionScheduler.Cancel(_token);
        base.Dispose();
    }

    /// <summary>
    /// The one-second delay is measured from the local clock at the moment the layout reports it is
    /// initialized.
    /// </summary>
    private void OnLayoutInitialized()
    {
        _token = ActionScheduler.RunAt(DateTimeOffset.Now.AddSeconds(1), ReRender);
    }

    [Inject]
    private Configuration.FunctionsConfiguration FunctionsConfiguration { get; set; }

    [Inject]
    private IActionScheduler ActionScheduler { get; set; }

    [Inject]
    private ILayoutService LayoutService { get; set; }
}
