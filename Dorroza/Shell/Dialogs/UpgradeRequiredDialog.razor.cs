/*
 * Renders a dialog with a centred "upgrade required" message above the download-progress
 * component. It has no action buttons, so this component itself offers no way to close the dialog.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Components.Display;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Dialogs;
public class UpgradeRequiredDialog : ComponentBase
{
    [Parameter]
    public string Version { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddComponentParameter(1, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<KonStack>(2);
            content.AddComponentParameter(3, "AlignItems", (AlignItems?)AlignItems.Center);
            content.AddComponentParameter(4, "Class", "ma-12");
            content.AddComponentParameter(5, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudText>(6);
                stack.AddComponentParameter(7, "Typo", Typo.h5);
                stack.AddComponentParameter(8, "Class", "mb-4");
                stack.AddComponentParameter(9, "ChildContent", (RenderFragment)(message =>
                {
                    message.AddContent(10, Resources.UpgradeRequired);
                }));
                stack.CloseComponent();

                // UpgradeDownloadProgress is given no parameters; everything it shows comes from
                // that component itself.
                stack.OpenComponent<UpgradeDownloadProgress>(11);
                stack.CloseComponent();
            }));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
