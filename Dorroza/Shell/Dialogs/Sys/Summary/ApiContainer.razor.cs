/*
 * Code-behind for a summary panel that shows the API listening status and lets the user fix
 * localhost-only listening. It subscribes to ListeningStatusChanged on initialization and
 * unsubscribes on disposal, re-rendering on each status change. If the fix call reports failure,
 * an error prompt is shown.
 */
using Dorroza.Communication.Api;
using Dorroza.Components.Device;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Dialogs.Sys.Summary;

public partial class ApiContainer
{
    [Inject] private IMessageDialogService MessageDialogService { get; set; } = null!;
    [Inject] private IApiCommunication ApiCommunication { get; set; } = null!;

    protected override void OnInitialized()
    {
        base.OnInitialized();

        ApiCommunication.ListeningStatusChanged += ApiCommunication_ListeningStatusChanged;
    }

    public override void Dispose()
    {
        ApiCommunication.ListeningStatusChanged -= ApiCommunication_ListeningStatusChanged;
        
        base.Dispose();
    }
    
    private void ApiCommunication_ListeningStatusChanged(ListeningStatus status)
    {
        // The event may be raised off the renderer's thread, so StateHasChanged is marshalled
        // through InvokeAsync.
        InvokeAsync(StateHasChanged);
    }
    
    private async Task FixAsync()
    {
        var success = await ApiCommunication.FixLocalHostOnlyListening();
        
        // Only failure is reported; a successful fix shows no message of its own.
        if (!success)
            await MessageDialogService.PromptErrorAsync(Resources.FixFailed);
    }
    
    private string GetDisplay(ListeningStatus value)
    {
        // Any value other than AllAddresses or LocalHostOnly, including None, displays as not
        // listening.
        return value switch
        {
            ListeningStatus.AllAddresses => Resources.Listening,
            ListeningStatus.LocalHostOnly => Resources.LocalhostOnlyListening,
            _ => Resources.NotListening
        };
    }

    /// <summary>
    /// True for both listening modes, false only for None.
    /// </summary>
    private bool GetValue(ListeningStatus status) => status != ListeningStatus.None;
}
