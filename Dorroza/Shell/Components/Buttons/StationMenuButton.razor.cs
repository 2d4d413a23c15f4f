/*
 * Renders a large menu icon button that opens one modal dialog at a time. It shows the system
 * dialog when no station is assigned or the station's type is the default value, and the station
 * menu dialog otherwise.
 */
using MudBlazor;
using Dorroza.Shell.Dialogs;
using Dorroza.Shell.Dialogs.Sys;
using Dorroza.Shell.Services;
using Dorroza.Shell.Constants;

namespace Dorroza.Shell.Components.Buttons;

public class StationMenuButton : Microsoft.AspNetCore.Components.ComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Dorroza.Components.Device.KonIconButton>(0);
        __builder.AddComponentParameter(1, "Icon",
            "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 18h18v-2H3v2zm0-5h18v-2H3v2zm0-7v2h18V6H3z\"/>");
        __builder.AddComponentParameter(2, "Size", Size.Large);
        __builder.AddComponentParameter(3, "OnClick",
            Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(
                this, OpenMenuAsync));
        __builder.CloseComponent();
    }

    private async Task OpenMenuAsync()
    {
        // _currentDialog serves as the open-dialog guard. It is set while a dialog is shown and
        // cleared only after its Result completes, so repeated clicks do nothing meanwhile.
        if (_currentDialog != null)
        {
            return;
        }

        // Settings is read only when IsAssigned is true, because || short-circuits.
        if (!CurrentStation.IsAssigned || CurrentStation.Settings.Type == default)
        {
           _currentDialog = await DialogService.ShowAsync<SystemDialog>(null, new DialogParameters(), DialogConstants.OptionsBlurred);
        }
        else
        {
           _currentDialog = await DialogService.ShowAsync<StationMenuDialog>(null, new DialogParameters(), DialogConstants.OptionsBlurred);
        }

        await _currentDialog.Result;
        _currentDialog = null;
    }

    [Microsoft.AspNetCore.Components.Inject]
    private ICurrentStation CurrentStation { get; set; }

    [Microsoft.AspNetCore.Components.Inject]
    private IDialogService DialogService { get; set; }

    /// <summary>
    /// Null whenever no dialog opened by this button is showing.
    /// </summary>
    private IDialogReference _currentDialog;
}
