/*
 * Lists an expo item's modifiers as a stack of ModifierDetails, one per entry, passing each
 * modifier's name, highlight flag and quantity through unchanged.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Components.Modifiers;
using Dorroza.Shell.Stations.Expo.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Stations.Expo.ExpoOrder;

public class ExpoItemModifiers : ComponentBase
{
    [Parameter]
    public IEnumerable<ExpoItemModifier> Modifiers { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // An empty sequence renders nothing, not even the stack. Modifiers must be set, because
        // Any() throws on null.
        if (!Modifiers.Any()) return;

        builder.OpenComponent<KonStack>(0);
        builder.AddComponentParameter(1, "Class", "mb-2 mr-2");
        builder.AddComponentParameter(2, "Style", "overflow: hidden;");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(stackContent =>
        {
            // Every modifier reuses sequence numbers 4 to 7 without keys, so Blazor matches the
            // entries by position when the list changes.
            foreach (ExpoItemModifier modifier in Modifiers)
            {
                stackContent.OpenComponent<ModifierDetails>(4);
                stackContent.AddComponentParameter(5, "Name", modifier.Name);
                stackContent.AddComponentParameter(6, "Highlight", modifier.Highlight);
                stackContent.AddComponentParameter(7, "Quantity", modifier.Quantity);
                stackContent.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }
}
