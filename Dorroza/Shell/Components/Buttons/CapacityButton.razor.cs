/*
 * Renders a filled button whose icon, colour and two text lines describe a capacity setting, and
 * forwards clicks to the parent through OnClick. The first line shows Capacity followed by the
 * Resources.Items text. The second shows the Start to End time range, or the lowercase
 * Resources.Default text when either time is missing. Enabled only switches the colour and icon
 * markup chosen by GetColor and GetIcon, and does not disable the button.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Components.Buttons;

public class CapacityButton : ComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Colour is computed by GetColor on every render, so a change to Enabled restyles the
        // button on the parent's next render.
        __builder.OpenComponent<Dorroza.Components.Device.KonButton>(0);
        __builder.AddComponentParameter(1, "Variant", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Variant>(Variant.Filled));
        __builder.AddComponentParameter(2, "Color", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Color>(GetColor()));
        __builder.AddComponentParameter(3, "Class", "px-4 py-3 pr-6");
        // The content is a horizontal stack with the icon first, then a column of two text lines
        // with zero spacing, aligned to the start.
        __builder.AddAttribute(4, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
        {
            __builder2.OpenComponent<MudStack>(5);
            __builder2.AddComponentParameter(6, "Row", true);
            __builder2.AddComponentParameter(7, "AlignItems", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.AlignItems?>(AlignItems.Center));
            __builder2.AddAttribute(8, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<MudIcon>(9);
                // GetIcon returns raw SVG path markup, which MudIcon renders as the icon body.
                __builder3.AddComponentParameter(10, "Icon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(GetIcon()));
                __builder3.AddComponentParameter(11, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Size>(Size.Medium));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(12, "\n        ");
                __builder3.OpenComponent<MudStack>(13);
                __builder3.AddComponentParameter(14, "AlignItems", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.AlignItems?>(AlignItems.Start));
                __builder3.AddComponentParameter(15, "Spacing", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(0));
                __builder3.AddAttribute(16, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.OpenComponent<MudText>(17);
                    __builder4.AddComponentParameter(18, "Typo", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Typo>(Typo.button));
                    __builder4.AddAttribute(19, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        // A null Capacity interpolates as an empty string, so the line becomes a
                        // leading space followed by the Resources.Items text.
                        __builder5.AddContent(20, $"{Capacity} {Resources.Items}");
                    }
                    ));
                    __builder4.CloseComponent();
                    __builder4.AddMarkupContent(21, "\n            ");
                    __builder4.OpenComponent<MudText>(22);
                    __builder4.AddComponentParameter(23, "Typo", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Typo>(Typo.button));
                    // The second line is dimmed to half opacity with a line height of 1 so it sits
                    // close under the first.
                    __builder4.AddComponentParameter(24, "Style", "opacity: 0.5; line-height: 1;");
                    __builder4.AddAttribute(25, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        // Both times are needed for the range, and a single missing value falls
                        // back to the default label. Start 08:00 with End 17:30 prints the two
                        // short times joined by " - ", in the current culture's short time format.
                        if (Start.HasValue && End.HasValue)
                        {
                            __builder5.AddContent(26, $"{Start.Value.ToShortTimeString()} - {End.Value.ToShortTimeString()}");
                        }
                        else
                        {
                            // ToLower uses the current culture's casing rules.
                            __builder5.AddContent(27, Resources.Default.ToLower());
                        }
                    }
                    ));
                    __builder4.CloseComponent();
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        // Clicks are passed to the parent-supplied OnClick callback; with no callback set, a click
        // does nothing.
        __builder.AddComponentParameter(28, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnClick)));
        __builder.CloseComponent();
    }
        
    /// <summary>
    /// Capacity may be null and then shows no number; Start and End only appear when both have a
    /// value.
    /// </summary>
    [Parameter] public int? Capacity { get; set; }
    [Parameter] public bool Enabled { get; set; }
    [Parameter] public TimeOnly? Start { get; set; }
    [Parameter] public TimeOnly? End { get; set; }
    [Parameter] public EventCallback OnClick { get; set; }

    /// <summary>
    /// Dark when Enabled, otherwise the theme's default colour; both outcomes depend on Enabled
    /// alone.
    /// </summary>
    private Color GetColor()
    {
        if (Enabled) //if limit set
        { return Color.Dark; }
            
        return Color.Default;
    }

    /// <summary>
    /// Picks one of two SVG path strings by Enabled alone, so the icon and the colour always change
    /// together.
    /// </summary>
    private string GetIcon()
    {
        if (Enabled) //if limit set
        { return "<path d=\"M0 0h24v24H0V0zm0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M16.59 7.58L10 14.17l-3.59-3.58L5 12l5 5 8-8zM12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm0 18c-4.42 0-8-3.58-8-8s3.58-8 8-8 8 3.58 8 8-3.58 8-8 8z\"/>"; }
            
        return "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm0 18c-4.42 0-8-3.58-8-8s3.58-8 8-8 8 3.58 8 8-3.58 8-8 8z\"/>";
    }
}
