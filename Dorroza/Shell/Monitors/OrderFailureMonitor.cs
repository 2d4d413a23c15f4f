/*
 * Turns each ErrorProcessed notification from the injected IOrderFailureMonitor into an error
 * snackbar with a fixed localized order failure message, and renders nothing itself. The handler
 * is attached on initialization and detached in Dispose, so the service holds no reference to the
 * component once it is gone.
 */
using Dorroza.User.Monitoring;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Monitors
{
    public class OrderFailureMonitor : ComponentBase, IDisposable
    {
        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private IOrderFailureMonitor ErrorMonitor { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
        }

        protected override void OnInitialized()
        {
            ErrorMonitor.ErrorProcessed += ErrorMonitor_ErrorProcessed;
        }

        public void Dispose()
        {
            ErrorMonitor.ErrorProcessed -= ErrorMonitor_ErrorProcessed;
        }

        private void ErrorMonitor_ErrorProcessed()
        {
            Snackbar.Add(Resources.OrderFailureMessage, Severity.Error, config =>
            {
                config.Icon = Icons.Material.Filled.Error;
                config.ShowCloseIcon = true;
                config.VisibleStateDuration = 5000; // Shows as a long dismissable popup
                // Allow lets repeated failures each show their own snackbar even though the text
                // is identical.
                config.DuplicatesBehavior = SnackbarDuplicatesBehavior.Allow;
            });
        }
    }
}
