/*
 * Chooses how an order's items are laid out: a list by default, or a grid when UseGrid is set,
 * optionally inside a scrolling div capped at MaxHeight pixels.
 */
using Dorroza.State;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Dorroza.Shell.Stations.Expo.ExpoOrder;

public class ExpoItemsContainer : ComponentBase
{
    [Parameter]
    public IExpoOrder ExpoOrder { get; set; } = null!;

    [Parameter]
    public bool UseGrid { get; set; } = false;

    [Parameter]
    public int? MaxHeight { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // In the list layout, MaxHeight is ignored.
        if (!UseGrid)
        {
            builder.OpenComponent<ExpoItemsContainerList>(6);
            builder.AddComponentParameter(7, "ExpoOrder", ExpoOrder);
            builder.CloseComponent();
            return;
        }

        // Only the grid can get a height cap; without MaxHeight the grid is rendered without a
        // wrapper.
        if (MaxHeight.HasValue)
        {
            builder.OpenElement(0, "div");
            // For example, MaxHeight 300 gives the style "max-height: 300px; overflow: auto;", so
            // taller content scrolls inside the div.
            builder.AddAttribute(1, "style", "max-height: " + MaxHeight.Value + "px; overflow: auto;");
            builder.OpenComponent<ExpoItemsContainerGrid>(2);
            builder.AddComponentParameter(3, "ExpoOrder", ExpoOrder);
            builder.CloseComponent();
            builder.CloseElement();
            return;
        }

        builder.OpenComponent<ExpoItemsContainerGrid>(4);
        builder.AddComponentParameter(5, "ExpoOrder", ExpoOrder);
        builder.CloseComponent();
    }
}
