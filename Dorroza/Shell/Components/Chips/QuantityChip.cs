/*
 * Shows a quantity badge only when there is more than one of something. For a Quantity of 2 or
 * more it builds a KonChip holding a MudText whose bold content is the number, a non-breaking
 * space and "x", styled by the Size, Color, Class and Typo parameters.
 */
using Dorroza.Components.Device;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Components.Chips;

public class QuantityChip : ComponentBase
{
    [Parameter]
    public int Quantity { get; set; }

    [Parameter]
    public Color Color { get; set; }

    [Parameter]
    public Size Size { get; set; }

    [Parameter]
    public string? Class { get; set; }

    [Parameter]
    public Typo Typo { get; set; } = Typo.body1;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A Quantity of 0, 1 or less renders nothing, because ComponentBase's default render tree
        // is empty. For example, Quantity 1 shows no chip and Quantity 3 shows "3 x".
        if (Quantity <= 1)
        {
            base.BuildRenderTree(builder);
            return;
        }

        builder.OpenComponent<KonChip<string>>(0);
        builder.AddComponentParameter(1, "Label", true);
        builder.AddComponentParameter(2, "Size", Size);
        builder.AddComponentParameter(3, "Color", Color);
        builder.AddComponentParameter(4, "Class", Class);

        builder.AddAttribute(5, "ChildContent", (RenderFragment)((__builder2) =>
        {
            __builder2.OpenComponent<MudText>(6);
            __builder2.AddComponentParameter(7, "Class", "justify-start");
            __builder2.AddComponentParameter(8, "Typo", Typo);

            __builder2.AddAttribute(9, "ChildContent", (RenderFragment)((__builder3) =>
            {
                __builder3.OpenElement(10, "b");
                __builder3.AddContent(11, Quantity);
                // The non-breaking space keeps the number and the x together on one line.
                __builder3.AddContent(12, "\u00A0x");
                __builder3.CloseElement();
            }));
            __builder2.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
