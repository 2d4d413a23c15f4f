/*
 * Applies the display scale percentage to the page through a JavaScript module and renders no
 * markup. After the first render it imports ScaleMonitor.js, asks the module whether the device's
 * scale affects pixels, and seeds IScaleManager with the device scale when that differs from 100.
 * Device changes push the device's scale into the scale manager, whose ScaleChanged event leads to
 * EvaluateScale; that method calls setScale or clearScale and raises a layout change.
 * _currentScale records the last applied value so repeated events do nothing.
 */
using Dorroza.Shell.Components;
using Dorroza.Shell.Services;
using Dorroza.Shell.Utilities;
using Dorroza.Settings.Site;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace Dorroza.Shell.Monitors
{
    public class ScaleMonitor : BaseComponent, IAsyncDisposable
    {
        #region Injection

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Inject]
        private ILayoutService LayoutService { get; set; }

        [Inject]
        private IScaleManager ScaleManager { get; set; }

        #endregion

        private IJSObjectReference _module;
        /// <summary>
        /// Last scale sent to the module; 100 means no scaling, which matches the page before any
        /// script call.
        /// </summary>
        private int _currentScale = 100;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Renders nothing
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            SettingsService.DeviceChanged += OnDeviceChanged;
            ScaleManager.ScaleChanged += OnScaleChanged;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Until this import completes, EvaluateScale returns without applying anything.
                _module = await JSRuntime.InvokeAsync<IJSObjectReference>(
                    "import", $"./_content/{AssemblyUtility.Name}/js/Components/ScaleMonitor.js");

                // A zero or negative device scale falls back to 100. For example, a stored 0 gives
                // 100, which equals _currentScale, so the scale manager is left alone.
                var scale = CurrentDevice.Settings.Scale > 0 ? CurrentDevice.Settings.Scale : 100;
                ScaleManager.ScaleAffectsPixels = await _module.InvokeAsync<bool>("getScaleAffectsPixels", scale);

                // Set the scale to the assigned device's scale but only if it differs to default
                if (scale != _currentScale)
                {
                    ScaleManager.Scale = CurrentDevice.Settings.Scale;
                }
            }
        }

        // Clean up resources used by the ScaleMonitor.js module
        public async ValueTask DisposeAsync()
        {
            SettingsService.DeviceChanged -= OnDeviceChanged;
            ScaleManager.ScaleChanged -= OnScaleChanged;
            // Only this method is called when both dispose interfaces are implemented, so the base
            // component's cleanup runs here too.
            Dispose();

            // Any failure while releasing the module during disposal is swallowed, and the field
            // is cleared either way.
            if (_module != null)
            {
                try
                {
                    await _module.DisposeAsync();
                }
                catch { }

                _module = null;
            }
        }

        #region Events

        private async void OnDeviceChanged(int number)
        {
            // Only changes to the device this component is bound to matter; missing settings also
            // end here.
            if (CurrentDevice.Settings == null || number != CurrentDevice.Settings.Number)
            {
                return;
            }

            // On device change, set the scale to the scale set on the device
            // A zero or negative device scale falls back to 100.
            var scale = CurrentDevice.Settings.Scale > 0 ? CurrentDevice.Settings.Scale : 100;
            if (scale != ScaleManager.Scale)
            {
                ScaleManager.Scale = scale;
            }
        }

        private async void OnScaleChanged(object sender, int scale)
        {
            // Work is skipped when the reported scale already matches the applied one, and
            // EvaluateScale runs on the component's dispatcher.
            if (scale != _currentScale)
            {
                await InvokeAsync(EvaluateScale);
            }
        }

        #endregion

        #region Utilities

        private async Task EvaluateScale()
        {
            if (_module == null)
            {
                return;
            }

            // This re-reads ScaleManager.Scale rather than using the event argument. For example,
            // moving from 100 to 125 calls setScale with 125, and returning to 100 calls
            // clearScale; either way listeners are told the layout changed.
            if (ScaleManager.Scale != _currentScale)
            {
                _currentScale = ScaleManager.Scale;

                if (_currentScale == 100)
                {
                    await _module.InvokeVoidAsync("clearScale");
                }
                else
                {
                    await _module.InvokeVoidAsync("setScale", _currentScale);
                }

                LayoutService.InvokeLayoutChanged();
            }
        }

        #endregion
    }
}
