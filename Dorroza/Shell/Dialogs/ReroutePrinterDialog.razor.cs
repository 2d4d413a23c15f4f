/*
 * Dialog for choosing a target printer to receive the rerouted output of the printer numbered
 * SourcePrinter. It subscribes to printer status and rerouting events when initialized and
 * re-renders on each, so the disabled state of the choices stays current. Dispose removes both
 * handlers. Selecting a printer asks the printing service to add the reroute, and the dialog
 * closes only if that succeeds.
 */
using Dorroza.Components.Device;
using Dorroza.Printing;
using Dorroza.Printing.Status;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Components.Display;
using Dorroza.Shell.Providers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using JetBrains.Annotations;

namespace Dorroza.Shell.Dialogs;

public sealed partial class ReroutePrinterDialog : IDisposable
{
	[Inject] private IPrintingService PrintingService { get; set; } = null!;
	[Inject] private IPrinterDetailsProvider PrinterDetailsProvider { get; set; } = null!;
	[Inject] private IMessageDialogService MessageDialogService { get; set; } = null!;

	[Parameter] public int SourcePrinter { get; [UsedImplicitly] set; }

	[CascadingParameter] private IMudDialogInstance MudDialog { get; [UsedImplicitly] set; } = null!;

	protected override void OnInitialized()
	{
		// Events may be raised off the render thread, so the handlers go through InvokeAsync
		// before calling StateHasChanged.
		PrintingService.PrinterStatusChanged += OnPrinterStatusChanged;
		PrintingService.ReroutingChanged += OnReroutingChanged;
	}

	public void Dispose()
	{
		// Without unsubscribing, the service would keep calling a disposed component.
		PrintingService.PrinterStatusChanged -= OnPrinterStatusChanged;
		PrintingService.ReroutingChanged -= OnReroutingChanged;
	}

	private void OnPrinterStatusChanged(PrinterStatusChange change)
	{
		InvokeAsync(StateHasChanged);
	}

	private void OnReroutingChanged()
	{
		InvokeAsync(StateHasChanged);
	}

	/// <summary>
	/// For example, with SourcePrinter 1, printer 1 is disabled, and printer 2 is too if its
	/// ReroutedToName is non-empty.
	/// </summary>
	private bool Disabled(PrinterDetails printer)
	{
		if (printer.Number == SourcePrinter)
		{
			return true;
		}

		if (!string.IsNullOrEmpty(printer.ReroutedToName))
		{
			return true;
		}

		return false;
	}

	private async Task SelectPrinter(PrinterDetails printer)
	{
		var success = await PrintingService.AddRerouteAsync(SourcePrinter, printer.Number);

		// On failure the service refused the reroute, which the message reports as a loop. The
		// dialog stays open so another printer can be chosen.
		if (!success)
		{
			await MessageDialogService.PromptAsync(
				string.Format(
					Resources.PrinterReroutingInfiniteLoop,
					printer.Name
				)
			);

			return;
		}

		MudDialog.Close();
	}

	private void Cancel()
	{
		MudDialog?.Close();
	}
}
