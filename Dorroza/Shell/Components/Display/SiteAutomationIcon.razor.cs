/*
 * Shows a pulsing warning-colored icon with an automation-enabled tooltip whenever site info
 * reports automation as enabled, and renders nothing otherwise. The handler is subscribed to
 * ISiteInfoService.SiteInfoChanged in OnInitialized and removed in Dispose. Each render calls
 * GetSiteInfo afresh rather than caching the result. A change notification therefore always shows
 * the service's current value.
 */
using Dorroza.SiteInfo;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Components.Display;

public class SiteAutomationIcon : BaseComponent
{
    [Inject] private ISiteInfoService SiteInfoService { get; set; }

    protected override void OnInitialized()
    {
        base.OnInitialized();

        // The subscription must be matched by the removal in Dispose, or the service would keep
        // calling into a disposed component.
        SiteInfoService.SiteInfoChanged += OnSiteInfoChanged;
    }

    public override void Dispose()
    {
        SiteInfoService.SiteInfoChanged -= OnSiteInfoChanged;

        base.Dispose();
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // A null site info counts as disabled: the null-conditional access yields null and ??
        // false hides the icon.
        if (SiteInfoService.GetSiteInfo()?.AutomationEnabled ?? false)
        {
            __builder.OpenComponent<MudTooltip>(0);
            __builder.AddComponentParameter(1, "Arrow", true);
            __builder.AddComponentParameter(2, "Placement", (object)((MudBlazor.Placement.Top)));
            __builder.AddComponentParameter(3, "Text", Resources.AutomationEnabled);
            __builder.AddAttribute(4, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<MudIcon>(5);
                // The spacing classes offset the icon from its neighbours, and the pulse class is
                // added alongside them.
                __builder2.AddComponentParameter(6, "Class", "mr-3 mt-1 pulse");
                __builder2.AddComponentParameter(7, "Color", (object)((MudBlazor.Color.Warning)));
                __builder2.AddComponentParameter(8, "Icon", (object)("<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><path d=\"M19.03,3.56c-1.67-1.39-3.74-2.3-6.03-2.51v2.01c1.73,0.19,3.31,0.88,4.61,1.92L19.03,3.56z\"/><path d=\"M11,3.06V1.05C8.71,1.25,6.64,2.17,4.97,3.56l1.42,1.42C7.69,3.94,9.27,3.25,11,3.06z\"/><path d=\"M4.98,6.39L3.56,4.97C2.17,6.64,1.26,8.71,1.05,11h2.01C3.25,9.27,3.94,7.69,4.98,6.39z\"/><path d=\"M20.94,11h2.01c-0.21-2.29-1.12-4.36-2.51-6.03l-1.42,1.42C20.06,7.69,20.75,9.27,20.94,11z\"/><polygon points=\"7,12 10.44,13.56 12,17 13.56,13.56 17,12 13.56,10.44 12,7 10.44,10.44\"/><path d=\"M12,21c-3.11,0-5.85-1.59-7.46-4H7v-2H1v6h2v-2.7c1.99,2.84,5.27,4.7,9,4.7c4.87,0,9-3.17,10.44-7.56l-1.96-0.45 C19.25,18.48,15.92,21,12,21z\"/></g></g>"));
                __builder2.AddComponentParameter(9, "Size", (object)((MudBlazor.Size.Small)));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }
    }

    /// <summary>
    /// The event carries no arguments, so every change re-renders immediately through ReRender
    /// instead of the debounced variant.
    /// </summary>
    private void OnSiteInfoChanged()
    {
        ReRender();
    }
}
