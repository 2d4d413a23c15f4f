/*
 * Renders one modifier line as a row indented by its nesting level: a small quantity chip followed
 * by the modifier name. The name sits inside a highlighter, which is given the whole name as the
 * highlighted text when Highlight is set and an empty string otherwise. The row takes all of its
 * content from four parameters and keeps no state of its own.
 */
using Dorroza.Components.Device;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Components.Modifiers;

/// <summary>
/// Individual modifier details with highlighting
/// </summary>
public class ModifierDetails : ComponentBase
{
    /// <summary>
    /// The fragment.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
{
__builder.OpenComponent<Dorroza.Components.Device.KonStack>(0);
// The indent grows by 15 pixels per level; for example, Level 2 gives a 30px left margin.
__builder.AddComponentParameter(1, "Style", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((string)($"margin-left: {15 * Level}px;" )));
__builder.AddComponentParameter(2, "Row", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
__builder.AddComponentParameter(3, "Justify", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<MudBlazor.Justify>>(MudBlazor.Justify.FlexStart));
__builder.AddComponentParameter(4, "AlignItems", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<MudBlazor.AlignItems>>(MudBlazor.AlignItems.Center));
__builder.AddAttribute(5, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
{
// The quantity is shown as a small dark chip ahead of the name.
__builder2.OpenComponent<Dorroza.Shell.Components.Chips.QuantityChip>(6);
__builder2.AddComponentParameter(7, "Quantity", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(Quantity));
__builder2.AddComponentParameter(8, "Size", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Size>(MudBlazor.Size.Small));
__builder2.AddComponentParameter(9, "Class", (object)"px-1 ml-0");
__builder2.AddComponentParameter(10, "Typo", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Typo>(MudBlazor.Typo.subtitle2));
__builder2.AddComponentParameter(11, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Dark));
__builder2.CloseComponent();
// Whitespace markup between the chip and the text keeps them separated in the row.
__builder2.AddMarkupContent(12, "\n    ");
__builder2.OpenComponent<MudBlazor.MudText>(13);
__builder2.AddComponentParameter(14, "Typo", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Typo>(MudBlazor.Typo.body2));
// The name is allowed to wrap, and long words break, so long modifier names stay within the row.
__builder2.AddComponentParameter(15, "Style", (object)"white-space: normal; word-break: break-word; text-align: left;");
__builder2.AddAttribute(16, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
{
__builder3.OpenComponent<MudBlazor.MudHighlighter>(17);
__builder3.AddComponentParameter(18, "Class", (object)"px-1");
__builder3.AddComponentParameter(19, "Text", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Name));
// When Highlight is true the highlighted text equals Name, so the entire name is marked. When it
// is false, an empty string is passed instead.
__builder3.AddComponentParameter(20, "HighlightedText", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Highlight ? Name : ""));
__builder3.CloseComponent();
}
));
__builder2.CloseComponent();
}
));
__builder.CloseComponent();
}

    /// <summary>
    /// When true, the whole name is highlighted.
    /// </summary>
    [Parameter]
    public bool Highlight { set; get; }

    /// <summary>
    /// The modifier text, which is both displayed and used as its own highlight text.
    /// </summary>
    [Parameter]
    public string Name { set; get; }

    /// <summary>
    /// Nesting depth, which sets the 15px-per-level indent.
    /// </summary>
    [Parameter]
    public int Level { set; get; }

    /// <summary>
    /// Count shown in the quantity chip.
    /// </summary>
    [Parameter]
    public int Quantity { set; get; }
}
