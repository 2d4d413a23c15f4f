/*
 * Gives feedback for every processed scan: a sound for each result that has a message, and a short
 * snackbar unless the station setup hides it. It appends its handler to IScanHandler.Processed on
 * initialization and removes it in Dispose before the base cleanup runs.
 */
using Dorroza.Shell.Components;
using Dorroza.Shell.Handlers.Scanning;
using Dorroza.Shell.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Monitors
{
    public class ScanResultMonitor : BaseComponent
    {
        #region Injection

        [Inject]
        private ISoundService SoundService { get; set; }

        [Inject]
        private IScanHandler ScanHandler { get; set; }

        [Inject]
        private ISnackbar Snackbar { get; set; }

        #endregion

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Renders nothing
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Processed is a delegate property, so Delegate.Combine appends this handler without
            // discarding handlers already attached.
            ScanHandler.Processed = (Func<ScanResult, ScanContext, Task>)Delegate.Combine(ScanHandler.Processed, new Func<ScanResult, ScanContext, Task>(HandleScanResult));
        }

        public override void Dispose()
        {
            // A fresh delegate instance still matches, because delegate equality compares target
            // and method.
            ScanHandler.Processed = (Func<ScanResult, ScanContext, Task>)Delegate.Remove(ScanHandler.Processed, new Func<ScanResult, ScanContext, Task>(HandleScanResult));

            base.Dispose();
        }

        private Task HandleScanResult(ScanResult result, ScanContext context)
        {
            // A null result or an empty message produces neither a sound nor a snackbar.
            if (result == null || string.IsNullOrEmpty(result.Message))
            {
                return Task.CompletedTask;
            }

            NotifySound(result);
            // Make stations in Normal mode with in-progress items hidden get the sound only; every
            // other setup also gets the snackbar.
            if (CurrentStation.Settings.Type == StationType.Make 
                 && CurrentDevice.Settings.MakeStationMode == Settings.Site.MakeStationMode.Normal 
                 && !CurrentDevice.Settings.InProgressItemsVisible)
            {
                return Task.CompletedTask;
            }

            NotifySnackbar(result);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Statuses other than Error, Warning and Success fall back to the error sound.
        /// </summary>
        private void NotifySound(ScanResult result)
        {
            // Make effective sound
            var sound = result.Status switch
            {
                ScanResultStatus.Error => Sound.ScanError,
                ScanResultStatus.Warning => Sound.ScanWarning,
                ScanResultStatus.Success => Sound.ScanSuccess,
                _ => Sound.ScanError,
            };

            SoundService.Trigger(sound);
        }

        private void NotifySnackbar(ScanResult result)
        {
            // Define parameters for snackbar message
            var (severity, icon) = result.Status switch
            {
                ScanResultStatus.Error => (Severity.Error, Icons.Material.Filled.Error),
                ScanResultStatus.Warning => (Severity.Warning, Icons.Material.Filled.Warning),
                ScanResultStatus.Success => (Severity.Success, Icons.Material.Filled.CheckCircle),
                _ => (Severity.Error, Icons.Material.Filled.Error),
            };

            // Unknown statuses also fall back to error styling. The popup lasts 2000 ms with no
            // close button, and duplicates follow the global snackbar setting.
            Snackbar.Add(result.Message, severity, config =>
            {
                config.Icon = icon;
                config.ShowCloseIcon = false;
                config.VisibleStateDuration = 2000;
                config.DuplicatesBehavior = SnackbarDuplicatesBehavior.GlobalDefault;
            });
        }
    }
}
