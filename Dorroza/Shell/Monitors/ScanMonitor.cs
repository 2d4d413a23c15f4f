/*
 * Hosts a Wedge child that reads barcode scanner keyboard input and forwards each non-empty scan
 * to IScanHandler. After the first render it waits for the captured Wedge to report Initialized,
 * then starts it.
 */
using Dorroza.Shell.Components.Scanner;
using Dorroza.Shell.Handlers.Scanning;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Dorroza.Shell.Monitors
{
    /// <summary>
    /// The scan monitor component that exists to read wedge emulation input events of a barcode scanner
    /// </summary>
    public class ScanMonitor : ComponentBase
    {
        #region Injection

        [Inject]
        private IScanHandler ScanHandler { get; set; }

        #endregion

        #region Members

        private Wedge _wedge;

        #endregion

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Section || Wedge
            __builder.OpenComponent<Wedge>(0);
            __builder.AddComponentParameter(1, nameof(Wedge.OnScanned),
                EventCallback.Factory.Create<string>(this, HandleScan));
            __builder.AddComponentReferenceCapture(2, __value => { _wedge = (Wedge)__value; });
            __builder.CloseComponent();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Polls every 500 ms; the reference capture is set during the first render, so
                // _wedge is available here.
                while (!_wedge.Initialized)
                {
                    await Task.Delay(500);
                }

                await _wedge.StartAsync();
            }
        }

        #region Events

        private Task HandleScan(string value)
        {
            // Process the scan if there was a result
            if (_wedge.Active && !string.IsNullOrEmpty(value))
            {
                // Scans are dropped when the wedge is inactive or the value is empty; the task
                // from ProcessAsync is not awaited, so the callback returns at once.
                ScanHandler.ProcessAsync(value);
            }

            return Task.CompletedTask;
        }

        #endregion
    }
}
