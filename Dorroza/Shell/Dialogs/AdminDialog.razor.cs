/*
 * Shows a dialog whose body is the AdministrationButtons component, with ShowDisableUI and
 * ShowFinishAll set to false. Its only action is a Close button that cancels the dialog through
 * the cascaded MudBlazor dialog instance.
 */
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Dialogs.Sys;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using MudBlazor;

namespace Dorroza.Shell.Dialogs;

/// <summary>
/// Represents a dialog for performing administrative actions.
/// </summary>
public class AdminDialog : ComponentBase
{
    /// <summary>
    /// SVG markup used as the Close button's start icon.
    /// </summary>
    private const string CloseIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";

    /// <summary>
    /// Provided by the hosting MudBlazor dialog. Cancel depends on it being set.
    /// </summary>
    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<AdministrationButtons>(2);
            content.AddComponentParameter(3, "ShowDisableUI", false);
            content.AddComponentParameter(4, "ShowFinishAll", false);
            content.CloseComponent();
        }));
        builder.AddComponentParameter(5, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<DialogActionButton>(6);
            actions.AddComponentParameter(7, "OnClick", EventCallback.Factory.Create(this, Cancel));
            actions.AddComponentParameter(8, "Color", Color.Dark);
            actions.AddComponentParameter(9, "StartIcon", CloseIcon);
            actions.AddComponentParameter(10, "ChildContent", (RenderFragment)(button => button.AddContent(11, Resources.Close)));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Cancels the dialog.
    /// </summary>
    private void Cancel()
    {
        // Uses Cancel rather than Close, so whoever awaits the dialog result sees it as cancelled.
        MudDialog.Cancel();
    }
}
