/*
 * Renders one flat, bordered card that lists its modifiers in order, each through a Modifier
 * component that receives the same Cancelled flag. Cancelled also switches the card background
 * between the disabled and the normal palette background. ModifiersContainer creates these cards,
 * one for each chunk of modifiers.
 */
using Dorroza.State;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Components.Modifiers;

/// <summary>
/// Card of modifiers.
/// </summary>
public class ModifiersCard : ComponentBase
{
    /// <summary>
    /// The fragment.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
{
__builder.OpenComponent<MudBlazor.MudCard>(0);
__builder.AddComponentParameter(1, "Elevation", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(0));
__builder.AddComponentParameter(2, "Class", (object)"flex-auto ma-0 pa-0");
// The border is always the divider colour. Only the background colour depends on Cancelled.
__builder.AddComponentParameter(3, "Style", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((string)( "border: 1px solid var(--mud-palette-divider); background-color:" + (Cancelled
            ? "var(--mud-palette-action-disabled-background)"
            : "var(--mud-palette-background)") )));
__builder.AddAttribute(4, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
{
__builder2.OpenComponent<MudBlazor.MudCardContent>(5);
__builder2.AddComponentParameter(6, "Class", (object)"ma-0 px-3 py-2");
__builder2.AddAttribute(7, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
    // The modifiers are enumerated in list order, so Modifiers must be non-null.
    // ModifiersContainer only passes non-empty chunks.
    foreach (var item in Modifiers)
    {
     // Each modifier gets the card's Cancelled flag, so the entries match the card's cancelled
     // look.
     __builder3.OpenComponent<Modifier>(8);
__builder3.AddComponentParameter(9, "Value", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Dorroza.State.IStationItemModifier>(item));
__builder3.AddComponentParameter(10, "Cancelled", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(Cancelled));
__builder3.CloseComponent();
    }
}
));
__builder2.CloseComponent();
}
));
__builder.CloseComponent();
}

    /// <summary>
    /// All modifiers to display
    /// </summary>
    [Parameter]
    public List<IStationItemModifier> Modifiers { get; set; }

    /// <summary>
    /// Whether the item is cancelled.
    /// </summary>
    [Parameter]
    public bool Cancelled { get; set; }
}
