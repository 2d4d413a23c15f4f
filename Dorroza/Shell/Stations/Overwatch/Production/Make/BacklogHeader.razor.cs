/*
 * Renders a single table row that heads the backlog section: a tooltip-wrapped chip holding the
 * number of backlog items not yet released, followed by the bold, upper-cased backlog label. The
 * value is read from the MakeQueue parameter during each render, and the component subscribes to
 * no events. The number therefore changes only when this component renders again, such as when its
 * parent re-renders.
 */
using Dorroza.State;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Stations.Overwatch.Production.Make;

public class BacklogHeader : ComponentBase
{
    [Parameter]
    public IMakeQueue MakeQueue { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "tr");
        builder.OpenElement(1, "td");
        // The single cell spans three columns, so the header stretches across the full width of a
        // three-column table.
        builder.AddAttribute(2, "colspan", "3");
        builder.AddAttribute(3, "style", "text-align: left; padding-left: 2px;");
        builder.OpenComponent<MudStack>(4);
        builder.AddComponentParameter(5, "Row", true);
        builder.AddComponentParameter(6, "AlignItems", AlignItems.Center);
        builder.AddComponentParameter(7, "Spacing", 2);
        // MudStack lays out its children in a centred row, so the count chip sits to the left of
        // the label.
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(stack =>
        {
            stack.OpenComponent<MudTooltip>(9);
            stack.AddComponentParameter(10, "Text", Resources.Backlog);
            stack.AddComponentParameter(11, "Arrow", true);
            stack.AddComponentParameter(12, "Placement", Placement.Top);
            stack.AddAttribute(13, "ChildContent", (RenderFragment)(tooltip =>
            {
                tooltip.OpenComponent<MudChip<string>>(14);
                tooltip.AddComponentParameter(15, "Label", true);
                tooltip.AddComponentParameter(16, "Size", Size.Small);
                tooltip.AddComponentParameter(17, "Variant", Variant.Filled);
                tooltip.AddComponentParameter(18, "Color", Color.Default);
                tooltip.AddComponentParameter(19, "Style", "margin-right: 2px;");
                tooltip.AddAttribute(20, "ChildContent", (RenderFragment)(chip =>
                    chip.AddContent(21, (MakeQueue.BacklogCount - MakeQueue.ReleasedCount).ToString("n0"))));
                tooltip.CloseComponent();
            }));
            stack.CloseComponent();

            stack.OpenComponent<MudText>(22);
            stack.AddComponentParameter(23, "Typo", Typo.caption);
            stack.AddAttribute(24, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenElement(25, "b");
                text.AddContent(26, Resources.Backlog.ToUpper());
                text.CloseElement();
            }));
            stack.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }
}
