/*
 * Reports printer events from IPrintingService as snackbars, looking up display names through
 * ISettingsService. A profile being applied produces an informational popup. A status change for
 * the printer that GetPrinter returns produces a persistent error popup, and a later Normal status
 * replaces it with a short success popup. The _errorState list remembers which printer numbers
 * have reported a problem, so a Normal status is only announced after an error. Both handlers are
 * attached on initialization and detached in Dispose.
 */
using Dorroza.Printing;
using Dorroza.Printing.Status;
using Dorroza.Settings;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Monitors
{
    public class PrinterMonitor : ComponentBase, IDisposable
    {
        #region Members

        /// <summary>
        /// Printer numbers that last reported a non-normal status; a number is added on every such
        /// change and one entry is removed on recovery.
        /// </summary>
        private List<int> _errorState = new List<int>();

        #endregion

        #region Injection

        [Inject]
        private ISettingsService SettingsService { get; set; }

        [Inject]
        private IPrintingService PrintingService { get; set; }

        [Inject]
        private ISnackbar Snackbar { get; set; }

        #endregion

        #region Lifecycle

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
        }

        protected override void OnInitialized()
        {
            PrintingService.PrinterProfileApplied += OnPrinterProfileApplied;
            PrintingService.PrinterStatusChanged += OnPrinterStatusChanged;
        }

        /// <summary>
        /// Clean-up component and dispose of any external resources.
        /// </summary>
        public void Dispose()
        {
            PrintingService.PrinterProfileApplied -= OnPrinterProfileApplied;
            PrintingService.PrinterStatusChanged -= OnPrinterStatusChanged;
        }

        private void OnPrinterProfileApplied(int number)
        {
            // Unknown printer numbers are ignored silently.
            var printer = SettingsService.GetPrinter(number);

            if (printer == null)
            {
                return;
            }

            var message = string.Format(Resources.ProfileAppliedToPrinter, printer.Name);

            Snackbar.Add(message, Severity.Info, config =>
            {
                config.Icon = Icons.Material.Filled.Print;
                config.ShowCloseIcon = true;
                config.DuplicatesBehavior = SnackbarDuplicatesBehavior.Allow;
            });
        }

        private void OnPrinterStatusChanged(PrinterStatusChange change)
        {
            var monitor = PrintingService.GetPrinter();
            // Only changes for the printer currently returned by GetPrinter are reported; changes
            // for other printers, or when there is no printer, are ignored.
            if (monitor == null || monitor.Number != change.Printer)
            {
                return;
            }

            // For normal status change, we should only notify client if printer was in another state
            if (change.Status == PrinterStatus.Normal && !_errorState.Contains(change.Printer))
            {
                return;
            }

            var printer = SettingsService.GetPrinter(change.Printer);

            if (printer == null)
            {
                return;
            }

            // The defaults describe the error case, a popup that effectively never expires. For
            // example, printer 3 reporting NoPaper is added to _errorState and shown until
            // dismissed; its next Normal status removes it and shows a success popup for 5000 ms.
            var duration = int.MaxValue;
            var icon = Icons.Material.Filled.PrintDisabled;
            var severity = Severity.Error;

            if (change.Status == PrinterStatus.Normal)
            {
                _errorState.Remove(printer.Number);

                icon = Icons.Material.Filled.Print;
                severity = Severity.Success;
                duration = 5000;
            }
            else
            {
                _errorState.Add(printer.Number);
            }

            var message = change.Status switch
            {
                PrinterStatus.NoPaper => string.Format(Resources.PrinterIsOutOfPaper, printer.Name),
                PrinterStatus.NotReachable => string.Format(Resources.PrinterIsNotReachable, printer.Name),
                PrinterStatus.NonResponsive => string.Format(Resources.PrinterIsNonResponsive, printer.Name),
                _ => string.Format(Resources.PrinterIsNormal, printer.Name)
            };

            // The per-printer key lets RemoveByKey drop the earlier status popup of the same
            // printer, so the new one replaces it rather than stacking on top.
            var key = $"PrinterStatusMonitor-{printer.Number}";

            Snackbar.RemoveByKey(key);
            Snackbar.Add(message, severity, config =>
            {
                config.Icon = icon;
                config.ShowCloseIcon = true;
                config.VisibleStateDuration = duration;
                config.DuplicatesBehavior = SnackbarDuplicatesBehavior.Allow;
            }, key);
        }

        #endregion
    }
}
