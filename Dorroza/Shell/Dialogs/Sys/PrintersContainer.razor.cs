/*
 * Shows every printer the details provider returns as a table row with its details, device name
 * and print queue count. When more than one printer exists, each row also gets a button that
 * either sets rerouting or clears it. Each render asks the provider for a fresh list, so the view
 * is rebuilt rather than cached. Printing service events re-render the component while it is
 * alive; OnInitialized subscribes to them and Dispose removes the same three handlers, so the two
 * must stay paired. Reroute buttons open ReroutePrinterDialog with the source printer's number,
 * and Reset buttons ask the service to delete the reroute.
 */
using Dorroza.Components.Device;
using Dorroza.Printing;
using Dorroza.Shell.Components;
using Dorroza.Shell.Components.Display;
using Dorroza.Shell.Constants;
using Dorroza.Shell.Providers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Dorroza.Shell.Dialogs.Sys;

/// <summary>
/// Derives from BaseComponent, which supplies the ReRender, ReRenderDebounced and Dispose members
/// used below.
/// </summary>
public class PrintersContainer : BaseComponent
{
    [Inject] IWaitService WaitService { get; set; } = null!;
    [Inject] IDialogService DialogService { get; set; } = null!;
    [Inject] IPrintingService PrintingService { get; set; } = null!;
    [Inject] IPrinterDetailsProvider PrinterDetailsProvider { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Read on every render, so a re-render triggered by any printing event picks up the
        // provider's current list; the same list feeds the empty check, the table Items and both
        // column-count checks.
        var printers = PrinterDetailsProvider.GetPrinters();

        // Check if any printers are configured
        if (printers.Count == 0)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "style", "text-align: center;");
            __builder.OpenComponent<MudAlert>(2);
            __builder.AddComponentParameter(3, "Severity", Severity.Warning);
            __builder.AddComponentParameter(4, "Variant", Variant.Outlined);
            __builder.AddComponentParameter(5, "Style", "margin: 80px 100px;");
            __builder.AddComponentParameter(6, "ContentAlignment", HorizontalAlignment.Center);
            __builder.AddComponentParameter(7, "Class", "d-inline-flex");
            
            __builder.AddAttribute(8, "ChildContent", (RenderFragment)((__builder2) => {
                __builder2.AddContent(9, Resources.NoPrintersFound);
            }));
            
            __builder.CloseComponent();
            __builder.CloseElement();
            // Returning here skips the table entirely, so an empty provider list shows only the
            // centered warning.
            return;
        }

        __builder.OpenComponent<MudPaper>(10);
        __builder.AddComponentParameter(11, "Elevation", 0);
        __builder.AddComponentParameter(12, "Outlined", true);
        __builder.AddComponentParameter(13, "Class", "px-4");

        __builder.AddAttribute(14, "ChildContent", (RenderFragment)((__builder2) => 
        {
            __builder2.OpenComponent<MudTable<PrinterDetails>>(15);
            __builder2.AddComponentParameter(16, "Items", printers);
            __builder2.AddComponentParameter(17, "Elevation", 0);
            __builder2.AddComponentParameter(18, "HeaderContent", (RenderFragment)(
                (__builder3) => {
                    // The first header cell is left blank because its column holds the
                    // KonPrinterDetails component rather than a labelled value.
                    __builder3.OpenComponent<MudTh>(19);
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(20, "\n                ");
                    __builder3.OpenComponent<MudTh>(21);
                    __builder3.AddAttribute(22, "ChildContent", (RenderFragment)((__builder4) => {
                        __builder4.AddContent(23, Resources.Device);
                    }));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(24, "\n                ");
                    __builder3.OpenComponent<MudTh>(25);
                    __builder3.AddAttribute(26, "ChildContent", (RenderFragment)((__builder4) => {
                        __builder4.AddContent(27, Resources.Queue);
                    }));
                    __builder3.CloseComponent();
                    // The action column exists only with two or more printers, since a reroute
                    // needs another printer to send jobs to; the same condition in the row
                    // template keeps header and cell counts equal.
                    if (printers.Count > 1)
                    {
                        __builder3.OpenComponent<MudTh>(28);
                        __builder3.CloseComponent();
                    }
            }));
            __builder2.AddComponentParameter(29, "RowTemplate", (RenderFragment<PrinterDetails>)(
            (context) => (__builder3) => {
                __builder3.OpenComponent<MudTd>(30);
                __builder3.AddAttribute(31, "ChildContent", (RenderFragment)((__builder4) => {
                    __builder4.OpenComponent<MudText>(32);
                    __builder4.AddComponentParameter(33, "Typo", Typo.body2);
                    __builder4.AddAttribute(34, "ChildContent", (RenderFragment)((__builder5) => {
                        // Row details are delegated to KonPrinterDetails with the IP address
                        // shown.
                        __builder5.OpenComponent<KonPrinterDetails>(35);
                        __builder5.AddComponentParameter(36, "Value", context);
                        __builder5.AddComponentParameter(37, "ShowIpAddress", true);
                        __builder5.CloseComponent();
                    }));
                    __builder4.CloseComponent();
                }));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(38, "\n                ");

                __builder3.OpenComponent<MudTd>(39);
                __builder3.AddAttribute(40, "ChildContent", (RenderFragment)((__builder4) => {
                    __builder4.AddContent(41, context.DeviceName);
                }));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(42, "\n                ");

                __builder3.OpenComponent<MudTd>(43);
                __builder3.AddAttribute(44, "ChildContent", (RenderFragment)((__builder4) => {
                    // Only the row of the printer that owns the current job shows a number; see
                    // GetQueueCountDisplay.
                    __builder4.AddContent(45, GetQueueCountDisplay(context));
                }));
                __builder3.CloseComponent();
                if (printers.Count > 1)
                {
                    __builder3.OpenComponent<MudTd>(46);
                    __builder3.AddComponentParameter(47, "Style", "text-align: center;");
                    __builder3.AddAttribute(48, "ChildContent", (RenderFragment)((__builder4) => {
                        // A null or empty ReroutedToName means the printer is not rerouted, so the
                        // Reroute button is offered; any name switches the cell to a dark Reset
                        // button that clears the reroute by printer number.
                        if (string.IsNullOrEmpty(context.ReroutedToName))
                        {
                            __builder4.OpenComponent<KonButton>(49);
                            __builder4.AddComponentParameter(50, "Variant", Variant.Filled);
                            __builder4.AddComponentParameter(51, "Size", Size.Large);
                            // Passing this as receiver makes Blazor re-render this component after
                            // the handler completes; the lambda captures the row's context, so
                            // each button acts on its own printer.
                            __builder4.AddComponentParameter(52, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenRerouteDialogAsync(context)));
                            __builder4.AddAttribute(53, "ChildContent", (RenderFragment)((__builder5) => {
                                __builder5.AddContent(54, Resources.Reroute);
                            }));
                            __builder4.CloseComponent();
                        }
                        else
                        {
                            __builder4.OpenComponent<KonButton>(55);
                            __builder4.AddComponentParameter(56, "Variant", Variant.Filled);
                            __builder4.AddComponentParameter(57, "Size", Size.Large);
                            __builder4.AddComponentParameter(58, "Color", Color.Dark);
                            __builder4.AddComponentParameter(59, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ClearRerouteAsync(context.Number)));
                            __builder4.AddAttribute(60, "ChildContent", (RenderFragment)((__builder5) => {
                                __builder5.AddContent(61, Resources.Reset);
                            }));
                            __builder4.CloseComponent();
                        }
                    }));
                    __builder3.CloseComponent();
                }
            }
        ));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }
    protected override void OnInitialized()
    {
        base.OnInitialized();

        // Injected services are set before OnInitialized runs, so subscribing here is valid; the
        // service holds a reference to this component until Dispose removes each handler again.
        PrintingService.PrinterStatusChanged += OnPrinterStatusChanged;
        PrintingService.PrintQueueCountChanged += OnPrintQueueCountChanged;
        PrintingService.ReroutingChanged += OnReroutingChanged;
    }

    public override void Dispose()
    {
        PrintingService.PrinterStatusChanged -= OnPrinterStatusChanged;
        PrintingService.PrintQueueCountChanged -= OnPrintQueueCountChanged;
        PrintingService.ReroutingChanged -= OnReroutingChanged;

        base.Dispose();
    }

    /// <summary>
    /// The change details are not needed because the render reads current data from the provider
    /// and the service.
    /// </summary>
    void OnPrinterStatusChanged(Dorroza.Printing.Status.PrinterStatusChange change)
    {
        ReRender();
    }

    /// <summary>
    /// Queue count changes use the debounced re-render; the count argument is not read, since
    /// GetQueueCountDisplay reads PrintingService.PrintQueueCount during render.
    /// </summary>
    void OnPrintQueueCountChanged(int count)
    {
        ReRenderDebounced();
    }

    void OnReroutingChanged()
    {
        ReRender();
    }

    /// <summary>
    /// Opens the destination picker with the source printer's number as the SourcePrinter parameter
    /// and its name in the title; awaiting the result keeps the click callback running until the
    /// dialog closes, and no action depends on the result.
    /// </summary>
    async Task OpenRerouteDialogAsync(PrinterDetails printer)
    {
        DialogParameters parameters = new()
        {
            { "SourcePrinter", printer.Number }
        };

        var title = string.Format(Resources.SelectDestinationPrinter, printer.Name);
        var dialog = await DialogService.ShowAsync<ReroutePrinterDialog>(title, parameters, DialogConstants.OptionsWithTitle);
        var result = await dialog.Result;
    }

    /// <summary>
    /// Deletes the reroute for the given printer number through the service; the table shows the
    /// change on the next render, such as one triggered by ReroutingChanged.
    /// </summary>
    async Task ClearRerouteAsync(int printer)
    {
        await PrintingService.DeleteRerouteAsync(printer);
    }


    /// <summary>
    /// Gets the queue count display text - shows value only for the printer that owns the current print job,
    /// otherwise shows "-"
    /// </summary>
    string GetQueueCountDisplay(PrinterDetails printer)
    {
        // Example: if the service's current printer has Number 2 and PrintQueueCount is 5, the row
        // for printer 2 shows "5" and every other row shows "-"; with no current printer, all rows
        // show "-".
        var currentPrinter = PrintingService.GetPrinter();
        
        // Check if this printer is the one that owns the current print job
        if (currentPrinter == null || currentPrinter.Number != printer.Number)
        {
            return "-";
        }
        
        return PrintingService.PrintQueueCount.ToString();
    }
}
