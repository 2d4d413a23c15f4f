/*
 * Code-behind for a summary panel showing whether this device is the leader and its own entry
 * among the device statuses. The data is loaded once during initialization. It is loaded again
 * whenever the server authentication status or the device statuses change. Handlers for both
 * events are attached in OnInitialized and detached in Dispose.
 */
using Dorroza.Communication.Server;
using Dorroza.Devices.Peering;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Dialogs.Sys.Summary;

public partial class ConnectionContainer
{
    [Inject] private IDeviceStatusService DeviceStatusService { get; set; } = null!;
    [Inject] private IServerCommunication ServerCommunication { get; set; } = null!;
    
    /// <summary>
    /// Both fields are overwritten together on every load and are never updated separately.
    /// </summary>
    private bool _isLeader;
    private DeviceStatus? _deviceStatus;

    protected override void OnInitialized()
    {
        base.OnInitialized();

        ServerCommunication.AuthenticationStatusChanged += ServerCommunication_AuthenticationStatusChanged;
        DeviceStatusService.DeviceStatusesChanged += DeviceStatusService_DeviceStatusesChanged;
    }

    public override void Dispose()
    {
        ServerCommunication.AuthenticationStatusChanged -= ServerCommunication_AuthenticationStatusChanged;
        DeviceStatusService.DeviceStatusesChanged -= DeviceStatusService_DeviceStatusesChanged;
        
        base.Dispose();
    }

    protected override async Task OnInitializedAsync()
    {
        await LoadDataAsync();
    }

    private async Task LoadDataAsync()
    {
        _isLeader = CurrentDevice.IsLeader();
        // Takes the first status whose Device equals this device's configured number. The field
        // stays null when no entry matches.
        _deviceStatus = DeviceStatusService.GetDeviceStatuses()
            .Where(i => i.Device == CurrentDevice.Settings.Number)
            .FirstOrDefault();
        
        ReRender();
    }
    
    private void ServerCommunication_AuthenticationStatusChanged(AuthenticationStatus status)
    {
        // The status argument is ignored; any authentication change triggers a full reload.
        LoadDataAsync();
    }

    private void DeviceStatusService_DeviceStatusesChanged(object? sender, EventArgs e)
    {
        LoadDataAsync();
    }
}
