/*
 * Shows the current device as one row: a status icon, then the device name and, when it differs,
 * the station name. State lives in four fields filled by LoadDataAsync from the base class's
 * CurrentDevice and CurrentStation. The first load runs during initialization, and another runs
 * whenever the injected IDeviceStatusService raises DeviceStatusesChanged. The subscription is
 * made in OnInitialized and removed in Dispose before the base disposal runs. Each load ends with
 * ReRender, so the icon and text follow the latest status.
 */
using Dorroza.Components.Device;
using Dorroza.Devices.Peering;
using Dorroza.Shell.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
namespace Dorroza.Shell.Dialogs.Sys;

public class DeviceCard : BaseComponent
{
    [Inject] private IDeviceStatusService DeviceStatusService { get; set; } = null!;

    /// <summary>
    /// Both names start empty, and _stationName stays empty when no station is assigned.
    /// </summary>
    private string _deviceName = "";
    private string _stationName = "";
    /// <summary>
    /// These two flags choose one of three icons in BuildRenderTree, and both are false until the
    /// first load.
    /// </summary>
    private bool _isConnected;
    private bool _isLeader;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<KonStack>(0);
        __builder.AddComponentParameter(1, "Row", true);
        __builder.AddComponentParameter(2, "AlignItems", (object)AlignItems.Center);
        __builder.AddAttribute(3, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder __builder2)
        {
            // A connected leader gets one success-colored icon and a connected non-leader gets a
            // different success-colored one. A disconnected device gets a medium error-colored
            // icon, and the leader flag is ignored when not connected.
            if (_isConnected)
            {
                if (_isLeader)
                {
                    __builder2.OpenComponent<MudIcon>(4);
                    __builder2.AddComponentParameter(5, "Color", (object)Color.Success);
                    __builder2.AddComponentParameter(6, "Icon", (object)"<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M14.4 6L14 4H5v17h2v-7h5.6l.4 2h7V6z\"/>");
                    __builder2.AddComponentParameter(7, "Class", "mr-2");
                    __builder2.CloseComponent();
                }
                else
                {
                    __builder2.OpenComponent<MudIcon>(8);
                    __builder2.AddComponentParameter(9, "Color", (object)Color.Success);
                    __builder2.AddComponentParameter(10, "Icon", (object)"<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm-2 15-5-5 1.41-1.41L10 14.17l7.59-7.59L19 8l-9 9z\"/>");
                    __builder2.AddComponentParameter(11, "Class", "mr-2");
                    __builder2.CloseComponent();
                }
            }
            else
            {
                __builder2.OpenComponent<MudIcon>(12);
                __builder2.AddComponentParameter(13, "Size", (object)Size.Medium);
                __builder2.AddComponentParameter(14, "Color", (object)Color.Error);
                __builder2.AddComponentParameter(15, "Icon", (object)"<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\"><path fill=\"currentColor\" d=\"M15,20A1,1 0 0,0 14,19H13V17H17A2,2 0 0,0 19,15V5A2,2 0 0,0 17,3H7A2,2 0 0,0 5,5V15A2,2 0 0,0 7,17H11V19H10A1,1 0 0,0 9,20H2V22H9A1,1 0 0,0 10,23H14A1,1 0 0,0 15,22H22V20H15M7,15V5H17V15H7M15.54,12.12L13.41,10L15.53,7.87L14.12,6.46L12,8.59L9.88,6.46L8.47,7.87L10.59,10L8.47,12.13L9.88,13.54L12,11.41L14.12,13.54L15.54,12.12Z\" /></svg>");
                __builder2.CloseComponent();
            }
            __builder2.OpenComponent<KonStack>(16);
            __builder2.AddAttribute(17, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder __builder3)
            {
                __builder3.OpenComponent<MudText>(18);
                __builder3.AddComponentParameter(19, "Typo", (object)Typo.body1);
                __builder3.AddAttribute(20, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder __builder4)
                {
                    __builder4.OpenElement(21, "b");
                    __builder4.AddContent(22, _deviceName);
                    __builder4.CloseElement();
                });
                __builder3.CloseComponent();
                // The station line is emitted only when its name differs from the device name, so
                // a station sharing the device's name is not repeated. An unassigned station
                // leaves _stationName empty, which also counts as different from a non-empty
                // device name.
                if (_deviceName != _stationName)
                {
                    __builder3.OpenComponent<MudText>(23);
                    __builder3.AddComponentParameter(24, "Typo", (object)Typo.button);
                    __builder3.AddComponentParameter(25, "Style", (object)"text-transform: uppercase;");
                    __builder3.AddAttribute(26, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder __builder4)
                    {
                        __builder4.AddContent(27, _stationName);
                    });
                    __builder3.CloseComponent();
                }
            });
            __builder2.CloseComponent();
        });
        __builder.CloseComponent();
    }

    /// <summary>
    /// Base initialization runs first and then the handler is attached; OnInitializedAsync follows
    /// and performs the first load.
    /// </summary>
    protected override void OnInitialized()
    {
        base.OnInitialized();
        DeviceStatusService.DeviceStatusesChanged += OnDeviceStatusesChanged;
    }

    /// <summary>
    /// Detaches the handler before base disposal so the service stops calling into this component.
    /// </summary>
    public override void Dispose()
    {
        DeviceStatusService.DeviceStatusesChanged -= OnDeviceStatusesChanged;
        base.Dispose();
    }

    protected override async Task OnInitializedAsync()
    {
        await LoadDataAsync();
    }

    /// <summary>
    /// Contains no await, so it runs to completion synchronously and returns an already finished
    /// task. Both settings objects are cast to Settings.Site.NamedSetting, and a settings object of
    /// another type makes the cast throw InvalidCastException.
    /// </summary>
    private async Task LoadDataAsync()
    {
        _isConnected = CurrentDevice.IsConnected();
        _isLeader = CurrentDevice.IsLeader();
        _deviceName = ((Settings.Site.NamedSetting)CurrentDevice.Settings).Name;

        if (CurrentStation.IsAssigned)
            _stationName = ((Settings.Site.NamedSetting)CurrentStation.Settings).Name;

        ReRender();
    }

    /// <summary>
    /// The reload runs inside the event call, and its returned task is discarded, so nothing awaits
    /// it.
    /// </summary>
    private void OnDeviceStatusesChanged(object? sender, EventArgs e)
    {
        _ = LoadDataAsync();
    }
}
