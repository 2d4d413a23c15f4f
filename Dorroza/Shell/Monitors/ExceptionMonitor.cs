/*
 * Shows every message raised through the static SnackbarErrorEvents.ErrorLogged event as an error
 * snackbar, and renders no markup of its own. It subscribes when initialized and unsubscribes in
 * Dispose, and the handler switches to the component's dispatcher before it touches the snackbar
 * service.
 */
using Dorroza.Shell.Notifiers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Monitors
{
    public class ExceptionMonitor : ComponentBase, IDisposable
    {
        [Inject]
        private ISnackbar Snackbar { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
        }

        protected override void OnInitialized()
        {
            SnackbarErrorEvents.ErrorLogged += OnErrorLogged;
        }

        private void OnErrorLogged(string message)
        {
            // The event may fire on any thread, so the snackbar is added through the renderer's
            // dispatcher.
            InvokeAsync(() =>
            {
                Snackbar.Add(message, Severity.Error, config =>
                {
                    config.Icon = Icons.Material.Filled.Error;
                    config.ShowCloseIcon = true;
                    config.VisibleStateDuration = 5000;
                });
            });
        }

        public void Dispose()
        {
            SnackbarErrorEvents.ErrorLogged -= OnErrorLogged;
        }
    }
}
