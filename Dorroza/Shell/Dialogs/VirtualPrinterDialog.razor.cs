/*
 * Displays a printed Document as HTML inside a scrollable paper-style panel and keeps it current
 * while the dialog is open. OnInitialized subscribes to the virtual printer's Printed event. Each
 * print replaces Document, sets the dialog title to the printer name and re-renders, and Dispose
 * removes the subscription. A style block emitted ahead of the dialog defines the chit class that
 * gives the panel its monospace, pre-wrapped look.
 */
using Dorroza.Printing.Documents;
using Dorroza.Printing.Virtual;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Utilities;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Dialogs;
public class VirtualPrinterDialog : ComponentBase, IDisposable
{
    private const string ChitStyle = """
        <style>
            .chit {
                font-family: monospace;
                letter-spacing: 1px;
                word-spacing: 3px;
                white-space: pre-wrap;
                line-height: 1.2;
                color: rgba(66, 66, 66, 1);
                background-color: rgba(255, 255, 255, 1);
            }
        </style>
        """;

    private const string CloseIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";

    [CascadingParameter]
    private IMudDialogInstance? MudDialog { get; set; }

    [Inject]
    private IDocumentConverter DocumentConverter { get; set; } = null!;

    [Inject]
    private IVirtualPrinterNotifier VirtualPrinterNotifier { get; set; } = null!;

    [Parameter]
    public Document Document { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Emitted outside MudDialog as raw markup; the .chit rules are page-wide CSS, which is how
        // the MudPaper's chit class picks them up.
        builder.AddMarkupContent(0, ChitStyle);
        builder.OpenComponent<MudDialog>(1);
        builder.AddComponentParameter(2, "Style", "background-color: var(--mud-palette-background-gray)");
        builder.AddComponentParameter(3, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenElement(4, "div");
            // Caps the visible content at 500px tall and scrolls vertically instead of growing the
            // dialog.
            content.AddAttribute(5, "style", "max-height: 500px; overflow-y: scroll; overflow-x: hidden; padding: 4px 10px 4px 0;");
            content.OpenComponent<MudPaper>(6);
            content.AddComponentParameter(7, "Elevation", 3);
            content.AddComponentParameter(8, "Class", "py-1 px-4 chit");
            content.AddComponentParameter(9, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenElement(10, "div");
                paper.AddAttribute(11, "style", "display: flex; flex-direction: column;");
                // Converts the current Document on every render, so replacing Document and
                // re-rendering shows the latest print.
                paper.AddContent(12, DocumentConverter.ToHtml(Document));
                paper.CloseElement();
            }));
            content.CloseComponent();
            content.CloseElement();
        }));
        builder.AddComponentParameter(13, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<DialogActionButton>(14);
            actions.AddComponentParameter(15, "StartIcon", CloseIcon);
            actions.AddComponentParameter(16, "Color", Color.Dark);
            actions.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create(this, Close));
            actions.AddComponentParameter(18, "ChildContent", (RenderFragment)(closeText =>
            {
                closeText.AddContent(19, Resources.Close);
            }));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        // Paired with the unsubscribe in Dispose, which Blazor calls on removal because the class
        // implements IDisposable. Without it, the notifier would keep referencing and calling this
        // component after it closes.
        VirtualPrinterNotifier.Printed += VirtualPrinterPrinted;
    }

    public void Dispose()
    {
        VirtualPrinterNotifier.Printed -= VirtualPrinterPrinted;
    }

    private void Close()
    {
        MudDialog!.Close();
    }
    private MarkupString Markup(string input)
    {
        return new MarkupString(input);
    }


    private void VirtualPrinterPrinted(VirtualPrintJobArgs args)
    {
        // Document is replaced on the notifier's thread before any render. The title update and
        // StateHasChanged then run on the renderer through InvokeAsync, so the next render
        // converts the new document under the printer's name.
        Document = args.Document;
        InvokeAsync(async () =>
        {
            await MudDialog!.SetTitleAsync(args.PrinterName);
            StateHasChanged();
        });
    }
}
