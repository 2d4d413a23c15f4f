/*
 * Shows an item's free-text note in a flat, borderless-elevation card, and only when the note has
 * text. The Cancelled flag changes only the card's inline style, which GetStyle works out again on
 * each render. A cancelled item's note therefore looks muted, while an active one uses the
 * secondary palette.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Components.Items;

/// <summary>
/// Item notes
/// </summary>
public class ItemNote : ComponentBase
{
    /// <summary>
    /// The note.
    /// </summary>
    [Parameter]
    public string Note { get; set; }

    /// <summary>
    /// Whether the item is cancelled.
    /// </summary>
    [Parameter]
    public bool Cancelled { get; set; }

    /// <summary>
    /// The fragment.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
{
 // A null or empty note renders nothing, not an empty card.
 if (!string.IsNullOrEmpty(Note))
{
__builder.OpenComponent<MudBlazor.MudCard>(0);
__builder.AddComponentParameter(1, "Elevation", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(0));
__builder.AddComponentParameter(2, "Class", (object)"flex-auto ma-0 pa-0");
// The style is recalculated on each render, so changing Cancelled restyles the card without any
// other state.
__builder.AddComponentParameter(3, "Style", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((string)(GetStyle())));
__builder.AddAttribute(4, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
{
__builder2.OpenComponent<MudBlazor.MudCardContent>(5);
__builder2.AddComponentParameter(6, "Class", (object)"ma-0 px-3 py-2");
__builder2.AddAttribute(7, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
__builder3.OpenComponent<MudBlazor.MudText>(8);
__builder3.AddComponentParameter(9, "Typo", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Typo>(MudBlazor.Typo.body2));
__builder3.AddAttribute(10, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                     // The note is added as text content, so Blazor renders it as text rather than
                     // as markup.
                     __builder4.AddContent(11, Note);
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
}

    #region Support Methods

    /// <summary>
    /// Both styles keep the divider border. The cancelled style sets only the disabled background
    /// and leaves the text colour inherited. The active style sets both the secondary text colour
    /// and the secondary background.
    /// </summary>
    private string GetStyle()
        => Cancelled
            ? "border: 1px solid var(--mud-palette-divider);" +
              " background-color: var(--mud-palette-action-disabled-background)"
            : "border: 1px solid var(--mud-palette-divider);" +
                " color: var(--mud-palette-secondary-text);" +
                " background-color: var(--mud-palette-secondary);";
    #endregion
}
