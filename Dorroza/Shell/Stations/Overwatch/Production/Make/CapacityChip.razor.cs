/*
 * Shows a station's current capacity as an outlined chip inside a tooltip, coloured as a warning
 * while the station has a capacity override. On initialization it looks up the station's state by
 * number and subscribes to the override event and to both capacity settings events. Every handler
 * funnels into ReRenderDebounced, and Dispose removes the same handlers. The number itself comes
 * from the capacity provider on each render, while the override decides only the colour.
 */
using Station = Dorroza.Settings.Site.Station;
using Dorroza.Settings.Site;
using Dorroza.Shell.Components;
using Dorroza.Shell.Providers;
using Dorroza.State;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Stations.Overwatch.Production.Make;

public class CapacityChip : BaseComponent
{
    [Parameter]
    public Station Station { get; set; } = default!;

    [Inject]
    private ICurrentCapacityProvider CurrentCapacityProvider { get; set; } = default!;

    /// <summary>
    /// This holds the station state looked up from Station.Number in OnInitialized. It must be set
    /// before the first render because BuildRenderTree reads its CapacityOverride.
    /// </summary>
    private IStation _station = default!;

    protected override void OnInitialized()
    {
        base.OnInitialized();

        _station = State.GetStation(Station.Number);
        _station.CapacityOverrideChanged += OnCapacityOverrideChanged;

        SettingsService.CapacityChanged += OnSettingsChanged;
        SettingsService.CapacityScheduleChanged += OnSettingsChanged;
    }

    /// <summary>
    /// Removes exactly the handlers added in OnInitialized, so the station state and the settings
    /// service no longer hold references to this component once it is gone.
    /// </summary>
    public override void Dispose()
    {
        _station.CapacityOverrideChanged -= OnCapacityOverrideChanged;

        SettingsService.CapacityChanged -= OnSettingsChanged;
        SettingsService.CapacityScheduleChanged -= OnSettingsChanged;

        base.Dispose();
    }

    private void OnCapacityOverrideChanged()
    {
        ReRenderDebounced();
    }

    /// <summary>
    /// The station number argument is not compared with Station.Number, so a capacity or schedule
    /// change for any station re-renders this chip.
    /// </summary>
    private void OnSettingsChanged(int number)
    {
        ReRenderDebounced();
    }

    private int GetCapacity()
    {
        // The displayed figure is asked of the provider on every render rather than cached, so
        // each re-render picks up whatever capacity the provider reports at that moment.
        return CurrentCapacityProvider.GetCapacity(Station.Number);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTooltip>(0);
        builder.AddComponentParameter(1, "Text", Resources.Capacity);
        builder.AddComponentParameter(2, "Arrow", true);
        builder.AddComponentParameter(3, "Placement", Placement.Top);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(tooltip =>
        {
            tooltip.OpenComponent<MudChip<string>>(5);
            tooltip.AddComponentParameter(6, "Label", true);
            tooltip.AddComponentParameter(7, "Size", Size.Small);
            tooltip.AddComponentParameter(8, "Variant", Variant.Outlined);
            tooltip.AddComponentParameter(9, "Style", "margin-right: 2px;");
            // Any non-null override turns the chip to the warning colour, whatever its value, even
            // when it matches the scheduled capacity.
            tooltip.AddComponentParameter(10, "Color", _station.CapacityOverride == null ? Color.Default : Color.Warning);
            tooltip.AddAttribute(11, "ChildContent", (RenderFragment)(chip => chip.AddContent(12, GetCapacity())));
            tooltip.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
