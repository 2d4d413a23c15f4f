/*
 * Code-behind for a dialog that switches between navigation sections and marks itself loaded after
 * a short delay. It can also restart the application and reveal hidden configuration. Each handler
 * changes private fields and asks for a re-render when needed.
 */
using Dorroza.Application;
using Dorroza.Application.Restart;
using Dorroza.Components.Device;
using Dorroza.Shell.Components;
using Dorroza.Shell.Components.Buttons;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using MudBlazor;

namespace Dorroza.Shell.Dialogs.Sys;

public partial class SystemDialog : ComponentBase
{
    /// <summary>
    /// Orders is the section shown when the dialog first opens.
    /// </summary>
    private NavigationItems _selected = NavigationItems.Orders;
    private bool _showHidden;
    private bool _loaded;

    [Inject] private ILogger<SystemDialog> Logger { get; set; } = null!;
    [Inject] private IApplicationRestarter ApplicationRestarter { get; set; } = null!;
    [Inject] private IDeviceHostRuntimeProperties DeviceHostRuntimeProperties { get; set; } = null!;

    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;

    protected override async Task OnInitializedAsync()
    {
        // _loaded stays false for at least 600 ms after initialization starts.
        await Task.Delay(600);
        _loaded = true;
    }

    private async Task RestartAsync()
    {
        Logger.LogInformation("User initiated application restart from System Dialog.");
        // Logging happens before the restart call, so the entry is written even if the restart
        // does not return.
        await ApplicationRestarter.RestartAsync();
    }

    private void Select(NavigationItems value)
    {
        _selected = value;
        StateHasChanged();
    }

    private void Close()
    {
        MudDialog.CancelAll();
    }

    private void OnHiddenConfigurationActivated()
    {
        // Nothing in this class sets _showHidden back to false, so hidden items stay visible for
        // the life of the dialog.
        _showHidden = true;
        _selected = NavigationItems.Administration;
        StateHasChanged();
    }

    /// <summary>
    /// The numeric values are explicit and have gaps, so any code that converts numbers to this
    /// enum depends on these exact values.
    /// </summary>
    private enum NavigationItems
    {
        Summary = 1,
        Devices = 2,
        Printers = 3,
        Administration = 5,
        Stations = 7,
        Orders = 8,
        Capacity = 9,
    }
}
