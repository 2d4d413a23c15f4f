/*
 * Turns virtual-printer print notifications into UI. Either the printed document opens straight
 * away in a VirtualPrinterDialog, or a snackbar offers to view it. Notifications arrive through
 * the notifier's Printed event and are moved onto the renderer with InvokeAsync. They are dropped
 * while the UI is disabled or while _dialogIsOpen is set. The shell printing service's Printing
 * flag picks between the two paths and is cleared once used.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Dorroza.Shell.Constants;
using Dorroza.Printing.Virtual;
using Dorroza.Printing.Documents;
using Dorroza.Shell.Dialogs;
using Dorroza.Shell.Services;

namespace Dorroza.Shell.Monitors;

public partial class VirtualPrintMonitor : ComponentBase, IDisposable
{
    [Inject]
    private ILayoutService LayoutService { get; set; } = null!;    
    [Inject]
    private IDialogService DialogService { get; set; } = null!;
    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;
    [Inject]
    private IVirtualPrinterNotifier VirtualPrinterNotifier { get; set; } = null!;
    [Inject]
    private IPrintingService ShellPrintingService { get; set; } = null!;
    [Inject]
    private Dorroza.Printing.IPrintingService PrintingService { get; set; } = null!;

    /// <summary>
    /// True only around the ShowAsync call in OpenVirtualPrinterDialog.
    /// </summary>
    private bool _dialogIsOpen = false;
    /// <summary>
    /// The most recent print snackbar. Earlier ones, which are allowed as duplicates, are not
    /// tracked here.
    /// </summary>
    private Snackbar? _snackbar;

    protected override void OnInitialized()
    {
        VirtualPrinterNotifier.Printed += OnVirtualPrinterPrinted;
    }
    
    public void Dispose()
    {
        VirtualPrinterNotifier.Printed -= OnVirtualPrinterPrinted;
    }

    private void OnVirtualPrinterPrinted(VirtualPrintJobArgs args)
    {
        InvokeAsync(() => 
        {
            return HandlePrintNotificationAsync(args);
        });
    }

    private async Task HandlePrintNotificationAsync(VirtualPrintJobArgs args)
    {
        if (LayoutService.UIDisabled)
            return;

        if (_dialogIsOpen)
            return;

        if (ShellPrintingService.Printing)
        {
            // Cleared before the dialog opens, so the next print falls back to the snackbar unless
            // the flag is set again.
            ShellPrintingService.Printing = false;
            await OpenVirtualPrinterDialog(args.PrinterName, args.Document);
            return;
        }

        _snackbar = Snackbar.Add(
            args.PrinterName,
            Severity.Info,
            config =>
            {
                config.ShowTransitionDuration = 0;
                config.Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 8H5c-1.66 0-3 1.34-3 3v6h4v4h12v-4h4v-6c0-1.66-1.34-3-3-3zm-3 11H8v-5h8v5zm3-7c-.55 0-1-.45-1-1s.45-1 1-1 1 .45 1 1-.45 1-1 1zm-1-9H6v4h12V3z\"/>";
                config.Action = Resources.ViewChit;
                config.ActionColor = MudBlazor.Color.Dark;
                config.OnClick = (_) => SnackbarOnClick(args.PrinterName, args.Document);
                // The snackbar has no close icon and shows with no transition. Its action button
                // opens the dialog through SnackbarOnClick.
                config.ShowCloseIcon = false;
                config.DuplicatesBehavior = SnackbarDuplicatesBehavior.Allow;
            }
        );
    }

    private async Task SnackbarOnClick(string printerName, Dorroza.Printing.Documents.Document? document)
    {
        await OpenVirtualPrinterDialog(printerName, document);
    }

    private async Task OpenVirtualPrinterDialog(string printerName, Dorroza.Printing.Documents.Document? document)
    {
        // Removes the tracked snackbar so it does not linger once its document is shown.
        if (_snackbar is not null)
        {
            Snackbar.Remove(_snackbar);
            _snackbar = null;
        }

        var parameters = new DialogParameters<VirtualPrinterDialog>
        {
            { x => x.Document, document }
        };

        _dialogIsOpen = true;
        await DialogService.ShowAsync<VirtualPrinterDialog>(printerName, parameters, DialogConstants.OptionsWithTitle);
        _dialogIsOpen = false;
    }
}
