/*
 * Shows a wait overlay with a message when the application is restarting or when local state is
 * being purged. A single stored wait instance keeps a second overlay from starting while one is
 * active.
 */
using Dorroza.Application.Restart;
using Dorroza.Components.Device;
using Dorroza.State.Services;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Monitors;

public class ApplicationMonitor : ComponentBase, IDisposable
{
    [Inject] IWaitService WaitService { get; set; }
    [Inject] IMessageDialogService MessageDialogService { get; set; }
    [Inject] IStateService StateService { get; set; }
    [Inject] IApplicationRestarter ApplicationRestarter { get; set; }

    IWaitInstance _waitInstance;

    protected override void OnInitialized()
    {
        ApplicationRestarter.Restarting += OnRestarting;
        StateService.LocalStatePurging += OnLocalStatePurging;
    }

    public void Dispose()
    {
        ApplicationRestarter.Restarting -= OnRestarting;
        StateService.LocalStatePurging -= OnLocalStatePurging;
    }

    Task OnRestarting() =>
        ShowWait(Resources.Restarting);

    Task OnLocalStatePurging() =>
        ShowWait(Resources.PurgingLocalState);

    async Task ShowWait(string message)
    {
        // While a wait is active, later restart or purge events are ignored.
        if (_waitInstance is not null)
        {
            return;
        }

        _waitInstance = await WaitService.StartWaitAsync(message);
        // The handler returns after 2.5 seconds, while a background task ends the wait and clears
        // the instance 20 seconds later, so a new wait can start after that.
        await Task.Delay(2500);
        Task.Run(async () =>
        {
            await Task.Delay(20000); // max wait time
            WaitService.EndWait();
            _waitInstance = null;
        });
    }
}
