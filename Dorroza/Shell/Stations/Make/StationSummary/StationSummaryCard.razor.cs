/*
 * Draws one counter card with three parts: a small chip on the left showing the backlog count,
 * with a tooltip; a large main count in the centre; and the counter's name underneath. The three
 * parameters are plain values supplied by the parent on each render. Zero values are dimmed so
 * that empty counters recede visually.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Dorroza.Components.Device;
using Dorroza.Shell.Constants;
using Dorroza.Shell.Services;
using Dorroza.Shell.Stations.Make.Monitors;
using Dorroza.Shell.Stations.Make.Providers;
using Dorroza.Shell.Stations.Make.Services;
using Dorroza.State;
using Dorroza.State.Services;

namespace Dorroza.Shell.Stations.Make.StationSummary;

public class StationSummaryCard : ComponentBase
{
    [Parameter]
    public int Count { get; set; }

    [Parameter]
    public int BacklogCount { get; set; }

    [Parameter]
    public string Name { get; set; }

    /// <summary>
    /// The constant sequence numbers passed to each builder call let Blazor match frames between
    /// renders. They must stay unique and ascending in source order when elements are added or
    /// moved.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Centre alignment on the stack keeps both the grid row and the name label centred in the
        // card.
        __builder.OpenComponent<KonStack>(0);
        __builder.AddComponentParameter(1, "AlignItems", AlignItems.Center);
        __builder.AddComponentParameter(2, "Class", "mt-0 mb-2");
        __builder.AddAttribute(3, "ChildContent", (RenderFragment)(stack =>
        {
            stack.OpenComponent<MudGrid>(4);
            stack.AddComponentParameter(5, "Spacing", 0);
            // Three MudItem cells of widths 3, 6 and 3 fill MudGrid's twelve-column row, which
            // keeps the main count centred.
            stack.AddAttribute(6, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(7);
                grid.AddComponentParameter(8, "xs", 3);
                grid.AddComponentParameter(9, "Class", "d-flex align-start justify-start");
                grid.AddAttribute(10, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudTooltip>(11);
                    item.AddComponentParameter(12, "Arrow", true);
                    item.AddComponentParameter(13, "Placement", Placement.Right);
                    item.AddAttribute(14, "ChildContent", (RenderFragment)(tooltip =>
                    {
                        tooltip.OpenComponent<MudChip<string>>(15);
                        tooltip.AddComponentParameter(16, "Size", Size.Medium);
                        tooltip.AddComponentParameter(17, "Label", true);
                        tooltip.AddComponentParameter(18, "Class", "ml-1");
                        // The chip and the main count are dimmed independently. For example,
                        // BacklogCount 0 with Count 4 dims only the chip.
                        tooltip.AddComponentParameter(19, "Style", GetCountStyle(BacklogCount));
                        tooltip.AddAttribute(20, "ChildContent", (RenderFragment)(chip =>
                        {
                            chip.OpenComponent<MudText>(21);
                            chip.AddComponentParameter(22, "Typo", Typo.body2);
                            // The "n0" format uses the current culture's group separators and no
                            // decimals, so 12345 shows as "12,345" in an English culture.
                            chip.AddAttribute(23, "ChildContent", (RenderFragment)(text => text.AddContent(24, BacklogCount.ToString("n0"))));
                            chip.CloseComponent();
                        }));
                        tooltip.CloseComponent();
                    }));
                    // The tooltip shows the Resources.TotalPending text when the pointer is over
                    // the backlog chip.
                    item.AddAttribute(25, "TooltipContent", (RenderFragment)(tooltipContent =>
                    {
                        tooltipContent.OpenElement(26, "div");
                        tooltipContent.AddAttribute(27, "class", "ma-2");
                        tooltipContent.OpenComponent<MudText>(28);
                        tooltipContent.AddComponentParameter(29, "Typo", Typo.body2);
                        tooltipContent.AddAttribute(30, "ChildContent", (RenderFragment)(text => text.AddContent(31, Resources.TotalPending)));
                        tooltipContent.CloseComponent();
                        tooltipContent.CloseElement();
                    }));
                    item.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(32);
                grid.AddComponentParameter(33, "xs", 6);
                grid.AddComponentParameter(34, "Class", "d-flex align-start justify-center");
                grid.AddAttribute(35, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudText>(36);
                    item.AddComponentParameter(37, "Typo", Typo.h3);
                    // The main count uses the same zero-dimming rule as the chip, but applies it
                    // to Count.
                    item.AddComponentParameter(38, "Style", GetCountStyle(Count));
                    item.AddComponentParameter(39, "Class", "mt-3");
                    item.AddAttribute(40, "ChildContent", (RenderFragment)(text => text.AddContent(41, Count.ToString("n0"))));
                    item.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(42);
                grid.AddComponentParameter(43, "xs", 3);
                grid.AddComponentParameter(44, "Class", "d-flex align-start justify-end");
                // The right cell holds only a non-breaking space, so it still occupies its three
                // columns and balances the left chip.
                grid.AddAttribute(45, "ChildContent", (RenderFragment)(item => item.AddMarkupContent(46, "&nbsp;")));
                grid.CloseComponent();
            }));
            stack.CloseComponent();

            stack.OpenComponent<MudText>(47);
            stack.AddComponentParameter(48, "Typo", Typo.body2);
            // The name is dimmed only when both counts are zero, unlike the per-value styling
            // above.
            stack.AddComponentParameter(49, "Style", GetLabelStyle());
            stack.AddAttribute(50, "ChildContent", (RenderFragment)(text => text.AddContent(51, Name)));
            stack.CloseComponent();
        }));
        __builder.CloseComponent();
    }

    /// <summary>
    /// Returns a reduced-opacity style for exactly zero and an empty style otherwise, so any
    /// nonzero value, negative included, keeps full opacity.
    /// </summary>
    private string GetCountStyle(int value)
    {
        if (value == 0)
        {
            return "opacity: 0.25;";
        }
        return "";
    }

    private string GetLabelStyle()
    {
        // For example, Count 0 with BacklogCount 3 leaves the name at full opacity, while the main
        // count alone is dimmed.
        if (Count == 0 && BacklogCount == 0)
        {
            return "opacity: 0.25;";
        }
        return "";
    }
}
