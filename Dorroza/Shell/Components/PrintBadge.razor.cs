/*
 * Shows a dot badge over its child content when the station printer is rerouted or its status is
 * not normal. It subscribes to the printing service's StationPrinterChanged event and answers each
 * change with a debounced re-render. On each render the badge's visibility and colour are worked
 * out again from the service's current state. The Visible parameter can only hide the badge
 * further.
 */
using Dorroza.Shell.Constants;
using Dorroza.Shell.Services;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Components;

public class PrintBadge : BaseComponent
{
    [Inject]
    private IPrintingService PrintingService { get; set; } = default!;

    [Parameter]
    public RenderFragment ChildContent { get; set; } = default!;

    [Parameter]
    public bool Visible { get; set; } = true;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBadge>(0);
        // The badge appears only when the printer state calls for it and Visible is true.
        builder.AddComponentParameter(1, "Visible", ShowBadge() && Visible);
        builder.AddComponentParameter(2, "Origin", Origin.TopRight);
        builder.AddComponentParameter(3, "Color", GetColor());
        builder.AddComponentParameter(4, "Overlap", true);
        builder.AddComponentParameter(5, "Dot", true);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.AddContent(7, ChildContent);
        }));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        // The base runs first so the render coalescer exists before an event can call
        // ReRenderDebounced.
        base.OnInitialized();

        PrintingService.StationPrinterChanged += OnStationPrinterChanged;
    }

    public override void Dispose()
    {
        // Unsubscribing before the base disposes the coalescer stops a late event from debouncing
        // onto a disposed coalescer.
        PrintingService.StationPrinterChanged -= OnStationPrinterChanged;

        base.Dispose();
    }

    private void OnStationPrinterChanged()
    {
        ReRenderDebounced();
    }

    /// <summary>
    /// Rerouting takes precedence: a printer that is both rerouted and not normal gives Warning.
    /// Dark is returned only when ShowBadge is false, so it never shows.
    /// </summary>
    private Color GetColor()
    {
        if (PrintingService.StationPrinterRerouted)
        {
            return Color.Warning;
        }
        if (!PrintingService.StationPrinterStatusNormal)
        {
            return Color.Error;
        }

        return Color.Dark;
    }

    private bool ShowBadge()
    {
        if (PrintingService.StationPrinterRerouted)
        {
            return true;
        }

        if (!PrintingService.StationPrinterStatusNormal)
        {
            return true;
        }

        return false;
    }
}
