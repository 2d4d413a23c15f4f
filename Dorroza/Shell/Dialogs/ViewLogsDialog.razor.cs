/*
 * Hosts the log viewer in a 700px-wide dialog with one Close button, which dismisses the dialog as
 * cancelled.
 */
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Dialogs.Sys;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Dialogs;
public class ViewLogsDialog : ComponentBase
{
    [CascadingParameter]
    private IMudDialogInstance? MudDialog { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddComponentParameter(1, "Style", "width: 700px;");
        builder.AddComponentParameter(2, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<LogsContainer>(3);
            content.CloseComponent();
        }));
        builder.AddComponentParameter(4, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<DialogActionButton>(5);
            actions.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create(this, Close));
            actions.AddComponentParameter(7, "Color", Color.Dark);
            actions.AddComponentParameter(8, "ChildContent", (RenderFragment)(closeText =>
            {
                closeText.AddContent(9, Resources.Close);
            }));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void Close()
    {
        // Uses Cancel rather than Close, so whoever awaits the dialog's result gets a cancelled
        // result. The null-forgiving operator assumes the dialog was opened through MudBlazor so
        // the instance cascades.
        MudDialog!.Cancel();
    }
}
