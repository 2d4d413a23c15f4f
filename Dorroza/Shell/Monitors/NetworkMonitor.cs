/*
 * Reflects network availability from ICommunicationStatus by drawing a small error-coloured icon
 * while offline and keeping one snackbar in step with the connection. On start it shows a
 * persistent error snackbar only if the network is offline. Outside the browser it then listens
 * for availability changes: it updates the flag, re-renders and swaps the snackbar, which at that
 * point also announces reconnection.
 */
using Dorroza.Communication;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Monitors
{
    /// <summary>
    /// Represents a blade for checking and displaying the status of network connection.
    /// </summary>
    public class NetworkMonitor : ComponentBase
    {
        #region Injection

        [Inject]
        private ICommunicationStatus CommunicationStatus { get; set; }

        [Inject]
        private ISnackbar Snackbar { get; set; }

        #endregion

        #region Members

        /// <summary>
        /// The snackbar currently shown by this component, kept so the next status update can
        /// remove it; null when none is shown.
        /// </summary>
        private Snackbar _snackbar;
        private bool _connected;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            if (!_connected)
            {
                // Section || MudIcon
                __builder.OpenComponent<MudIcon>(0);
                // Icon takes raw SVG markup rather than a named icon constant.
                __builder.AddComponentParameter(1, "Icon", "<g><path d=\"M0,0h24v24H0V0z\" fill=\"none\"/></g><g><path d=\"M24,8.98C20.93,5.9,16.69,4,12,4C7.31,4,3.07,5.9,0,8.98L12,21v-9h8.99L24,8.98z M19.59,14l-2.09,2.09l-0.3-0.3L15.41,14 L14,15.41l1.79,1.79l0.3,0.3L14,19.59L15.41,21l2.09-2.08L19.59,21L21,19.59l-2.08-2.09L21,15.41L19.59,14z\"/></g>");
                __builder.AddComponentParameter(2, "Color", Color.Error);
                __builder.AddComponentParameter(3, "Size", Size.Small);
                __builder.AddComponentParameter(4, "Class", "ml-2");
                __builder.CloseComponent();
            }
        }

        #endregion

        #region Lifecycle

        protected override void OnInitialized()
        {
            var connected = CommunicationStatus.IsNetworkAvailable;
            _connected = connected;

            // Passing false means a healthy start shows nothing; only a disconnect is reported at
            // startup.
            UpdateConnectionSnackbar(connected, false);

            if (!OperatingSystem.IsBrowser())
            {
                CommunicationStatus.NetworkAvailabilityChanged += isAvailable =>
                {
                    _connected = isAvailable;

                    // The event can arrive off the render thread, so the re-render is marshalled
                    // through InvokeAsync.
                    InvokeAsync(StateHasChanged);
                    UpdateConnectionSnackbar(isAvailable, true);
                };
            }
        }

        private void UpdateConnectionSnackbar(bool isAvailable, bool showConnected)
        {
            // Removing the previous snackbar first keeps at most one connection message on screen.
            if (_snackbar != null)
            {
                Snackbar.Remove(_snackbar);
                _snackbar = null;
            }

            if (isAvailable)
            {
                if (showConnected)
                {
                    _snackbar = Snackbar.Add(Resources.NetworkChangedConnected, Severity.Info);
                }
            }
            else
            {
                _snackbar = Snackbar.Add(Resources.NetworkChangedDisconnected, Severity.Error, config =>
                {
                    // The offline message effectively never times out, so it stays until the user
                    // dismisses it or it is replaced when the connection returns.
                    config.VisibleStateDuration = int.MaxValue;
                    config.RequireInteraction = true;
                });
            }
        }

        #endregion
    }
}
