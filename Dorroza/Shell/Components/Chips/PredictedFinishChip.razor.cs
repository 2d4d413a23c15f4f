/*
 * Shows a small filled label chip whose color and text come from the predicted finish utility for
 * the given Order, wrapped in a MudBlazor tooltip placed at the start side. The tooltip holds a
 * two-row table. The first row pairs a Requested or Target label with the utility's target time,
 * and the second pairs an Expected, Ready or Finished label with its finish time. Nothing is
 * cached: every label, color and time is read again from Order and the utility each time the tree
 * is built.
 */
using Dorroza.Shell.Components.Display;
using Dorroza.Shell.Utilities;
using Dorroza.State;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Components.Chips;

/// <summary>Displays the predicted finish time for an order</summary>
public class PredictedFinishChip : ComponentBase
{
    /// <summary>The object that will predict the finish time</summary>
    [Inject] private IPredictedFinishUtility PredictedFinishUtility { get; set; }

    /// <summary>The order for which the chip should be displayed</summary>
    [Parameter] public IOrder? Order { get; set; }

    /// <inheritdoc/>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTooltip>(0);
        builder.AddComponentParameter(1, "Arrow", true);
        builder.AddComponentParameter(2, "Placement", Placement.Start);
        builder.AddAttribute(3, "TooltipContent", (RenderFragment)(tooltip =>
        {
            // Elements nest as table, tbody, rows, cells and MudText. Each OpenElement and
            // OpenComponent must be closed in reverse order, which the closing calls at the end of
            // each cell, each row and the fragment keep.
            tooltip.OpenElement(4, "table");
            tooltip.AddAttribute(5, "class", "ma-1");
            tooltip.OpenElement(6, "tbody");

            // The row describing the target time.
            tooltip.OpenElement(7, "tr");
            tooltip.OpenElement(8, "td");
            tooltip.AddAttribute(9, "style", "text-align: right;");
            tooltip.OpenComponent<MudText>(10);
            tooltip.AddComponentParameter(11, "Typo", Typo.button);
            tooltip.AddAttribute(12, "ChildContent", (RenderFragment)(text =>
            {
                text.AddContent(13, GetTargetLabel());
                text.AddContent(14, ":");
            }));
            tooltip.CloseComponent();
            tooltip.CloseElement();
            // The literal whitespace markup between the two cells is a frame of its own and has
            // its own sequence number.
            tooltip.AddMarkupContent(15, "\n                    ");
            tooltip.OpenElement(16, "td");
            tooltip.AddAttribute(17, "style", "text-align: right;");
            tooltip.OpenComponent<MudText>(18);
            tooltip.AddComponentParameter(19, "Typo", Typo.button);
            tooltip.AddAttribute(20, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenComponent<DateTimeDisplay>(21);
                text.AddComponentParameter(22, "Value", (DateTimeOffset?)PredictedFinishUtility.GetTargetTime(Order));
                text.CloseComponent();
            }));
            tooltip.CloseComponent();
            tooltip.CloseElement();
            // Adds an empty third cell to the target row as raw markup, then the row is closed.
            tooltip.AddMarkupContent(23, "\n                    <td></td>");
            tooltip.CloseElement();
            tooltip.AddMarkupContent(24, "\n                ");

            // The row describing the expected time.
            tooltip.OpenElement(25, "tr");
            tooltip.OpenElement(26, "td");
            tooltip.AddAttribute(27, "style", "text-align: right;");
            tooltip.OpenComponent<MudText>(28);
            tooltip.AddComponentParameter(29, "Typo", Typo.button);
            tooltip.AddAttribute(30, "ChildContent", (RenderFragment)(text =>
            {
                text.AddContent(31, GetExpectedLabel());
                text.AddContent(32, ":");
            }));
            tooltip.CloseComponent();
            tooltip.CloseElement();
            tooltip.AddMarkupContent(33, "\n                    ");
            tooltip.OpenElement(34, "td");
            tooltip.AddAttribute(35, "style", "text-align: right;");
            tooltip.OpenComponent<MudText>(36);
            tooltip.AddComponentParameter(37, "Typo", Typo.button);
            tooltip.AddAttribute(38, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenComponent<DateTimeDisplay>(39);
                text.AddComponentParameter(40, "Value", (DateTimeOffset?)PredictedFinishUtility.GetFinishTime(Order));
                text.CloseComponent();
            }));
            tooltip.CloseComponent();
            tooltip.CloseElement();
            tooltip.CloseElement();

            // Closes tbody, then table, matching the two opens at the start of the fragment.
            tooltip.CloseElement();
            tooltip.CloseElement();
        }));
        builder.AddAttribute(41, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudChip<string>>(42);
            content.AddComponentParameter(43, "Size", (Size?)Size.Small);
            content.AddComponentParameter(44, "Label", (bool?)true);
            content.AddComponentParameter(45, "Variant", (Variant?)Variant.Filled);
            // Color and label are handed to the utility for the same Order whose times fill the
            // tooltip.
            content.AddComponentParameter(46, "Color", (Color?)PredictedFinishUtility.GetColor(Order));
            content.AddAttribute(47, "ChildContent", (RenderFragment)(label => label.AddContent(48, PredictedFinishUtility.GetDisplay(Order, false))));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>Determines at which point in the workflow the order is considered to have achieved the label</summary>
    /// <returns>The resource that describes the target timing</returns>
    private string GetExpectedLabel()
    {
        // Later checks overwrite earlier ones, so the most advanced stage wins. With both
        // ReadyTime and FinishedTime set the label is Finished, with only ReadyTime it is Ready,
        // and with neither it stays Expected. Order must be set, as the null-forgiving operator
        // does not guard it.
        string label = Resources.Expected;
        if (Order!.ReadyTime.HasValue)
        {
            label = Resources.Ready;
        }

        if (Order.FinishedTime.HasValue)
        {
            label = Resources.Finished;
        }

        return label;
    }

    /// <summary>Determines which target timing was used for the predicted finish time</summary>
    /// <returns>The resource that describes the target timing</returns>
    private string GetTargetLabel()
    {
        // A requested finish time takes priority over the general target label; the time shown
        // beside it comes separately from GetTargetTime. Order must be set.
        if (Order!.RequestedFinishTime.HasValue)
        {
            return Resources.Requested;
        }

        return Resources.Target;
    }
}
