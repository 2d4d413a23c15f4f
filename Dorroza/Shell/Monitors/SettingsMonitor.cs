using Dorroza.Settings;
using Dorroza.Shell.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Dorroza.Shell.Monitors;

/// <summary>
/// Renders nothing. Reports settings changes: true when this device's settings or its station's
/// change, which can change the layout, false for any other change.
/// </summary>
public class SettingsMonitor : ComponentBase, IDisposable
{
    [Inject] ISettingsService SettingsService { get; set; }
    [Inject] ICurrentDevice CurrentDevice { get; set; }

    [Parameter] public EventCallback<bool> OnSettingsChanged { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
    }

    protected override void OnInitialized()
    {
        SettingsService.SettingsChanged += OnSettingsChangedAny;
        SettingsService.DeviceChanged += OnDeviceChanged;
        SettingsService.StationChanged += OnStationChanged;
    }

    public void Dispose()
    {
        SettingsService.SettingsChanged -= OnSettingsChangedAny;
        SettingsService.DeviceChanged -= OnDeviceChanged;
        SettingsService.StationChanged -= OnStationChanged;
    }

    void OnSettingsChangedAny() =>
        Notify(false);

    void OnDeviceChanged(int number)
    {
        if (number == CurrentDevice.Settings?.Number)
            Notify(true);
    }

    void OnStationChanged(int number)
    {
        if (number == CurrentDevice.Settings?.Station)
            Notify(true);
    }

    void Notify(bool resetLayout) =>
        InvokeAsync(() => OnSettingsChanged.InvokeAsync(resetLayout));
}
