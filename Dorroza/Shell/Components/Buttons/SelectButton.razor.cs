/*
 * Renders a large filled button that acts as a selectable row: a leading icon that depends on
 * Selected, followed by the Label text. It holds no selection state itself. The parent supplies
 * Selected and receives each click through OnSelected. The button color switches between Dark and
 * Default to match Selected.
 */
using MudBlazor;

namespace Dorroza.Shell.Components.Buttons;

public class SelectButton : Microsoft.AspNetCore.Components.ComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Dorroza.Components.Device.KonButton>(0);
        __builder.AddComponentParameter(1, "FullWidth", FullWidth);
        __builder.AddComponentParameter(2, "Size", Size.Large);
        __builder.AddComponentParameter(3, "Class", Class);
        // The left-aligning rules are appended to whatever Style the caller passes, so a caller's
        // Style needs to end with a semicolon or the declarations run together. A null Style
        // concatenates as empty.
        __builder.AddComponentParameter(4, "Style", Style + "justify-content:flex-start;text-align:left;");
        __builder.AddComponentParameter(5, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnClick));
        __builder.AddComponentParameter(6, "Variant", Variant.Filled);
        __builder.AddComponentParameter(7, "Color", Selected ? Color.Dark : Color.Default);
        __builder.AddAttribute(8, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder2 =>
        {
            // The two branches use different sequence numbers (9-11 versus 12-15), so Blazor's
            // diff treats the two icons as separate frames when Selected flips.
            if (Selected)
            {
                __builder2.OpenComponent<MudIcon>(9);
                __builder2.AddComponentParameter(10, "Icon",
                    "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm-2 15-5-5 1.41-1.41L10 14.17l7.59-7.59L19 8l-9 9z\"/>");
                __builder2.AddComponentParameter(11, "Class", "mr-2");
                __builder2.CloseComponent();
            }
            else
            {
                __builder2.OpenComponent<MudIcon>(12);
                __builder2.AddComponentParameter(13, "Icon",
                    "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M12,2C6.47,2,2,6.47,2,12c0,5.53,4.47,10,10,10s10-4.47,10-10C22,6.47,17.53,2,12,2z M12,20c-4.42,0-8-3.58-8-8 c0-4.42,3.58-8,8-8s8,3.58,8,8C20,16.42,16.42,20,12,20z\"/></g>");
                __builder2.AddComponentParameter(14, "Class", "mr-2");
                // Only the unselected icon is dimmed, to half opacity.
                __builder2.AddComponentParameter(15, "Style", "opacity: 0.5;");
                __builder2.CloseComponent();
            }

            __builder2.OpenComponent<MudText>(16);
            __builder2.AddComponentParameter(17, "Typo", Typo.body1);
            __builder2.AddAttribute(18, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
            {
                __builder3.AddContent(19, Label);
            }));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }

    [Microsoft.AspNetCore.Components.Parameter]
    public string Class { get; set; }

    [Microsoft.AspNetCore.Components.Parameter]
    public bool FullWidth { get; set; }

    [Microsoft.AspNetCore.Components.Parameter]
    public string Label { get; set; }

    [Microsoft.AspNetCore.Components.Parameter]
    public bool Selected { get; set; }

    [Microsoft.AspNetCore.Components.Parameter]
    public string Style { get; set; }

    [Microsoft.AspNetCore.Components.Parameter]
    public Microsoft.AspNetCore.Components.EventCallback OnSelected { get; set; }

    /// <summary>
    /// Clicks are forwarded with no arguments. The look only changes when the parent passes a new
    /// Selected value back.
    /// </summary>
    private async Task OnClick()
    {
        await OnSelected.InvokeAsync();
    }
}
