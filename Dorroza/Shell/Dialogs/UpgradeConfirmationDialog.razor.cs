/*
 * Shows an error-coloured notice that the given Version must be installed, with a single install
 * action. A system-message sound is triggered when the component initializes. Pressing install
 * shows a wait indicator, pauses for one second and then asks the upgrade runner to confirm the
 * upgrade with no cancellation token. The wait indicator ends when that call returns or throws.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Components.Buttons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Dorroza.Shell.Services;
using Dorroza.Upgrade;

namespace Dorroza.Shell.Dialogs;
public class UpgradeConfirmationDialog : ComponentBase
{
    private const string UpgradeIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 9l1.25-2.75L23 5l-2.75-1.25L19 1l-1.25 2.75L15 5l2.75 1.25L19 9zm-7.5.5L9 4 6.5 9.5 1 12l5.5 2.5L9 20l2.5-5.5L17 12l-5.5-2.5zM19 15l-1.25 2.75L15 19l2.75 1.25L19 23l1.25-2.75L23 19l-2.75-1.25L19 15z\"/>";

    [CascadingParameter]
    private IMudDialogInstance? MudDialog { get; set; }

    [Inject]
    private ISoundService SoundService { get; set; } = null!;
    
    [Inject]
    private IWaitService WaitService { get; set; } = null!;
    
    [Inject]
    private IUpgradeRunner UpgradeRunner { get; set; } = null!;

    [Parameter]
    public string Version { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        // Background and text take the theme's error palette through CSS variables.
        builder.AddComponentParameter(1, "Style", "background-color: var(--mud-palette-error); color: var(--mud-palette-error-text);");
        builder.AddComponentParameter(2, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<KonStack>(3);
            content.AddComponentParameter(4, "Row", true);
            content.AddComponentParameter(5, "Class", "ma-6");
            content.AddComponentParameter(6, "ChildContent", (RenderFragment)(row =>
            {
                row.OpenComponent<MudIcon>(7);
                row.AddComponentParameter(8, "Icon", UpgradeIcon);
                row.AddComponentParameter(9, "Size", Size.Large);
                row.AddComponentParameter(10, "Class", "mr-4");
                row.CloseComponent();

                row.OpenComponent<MudText>(11);
                row.AddComponentParameter(12, "Typo", Typo.h5);
                row.AddComponentParameter(13, "ChildContent", (RenderFragment)(message =>
                {
                    // Version fills placeholder {0} of the resource string; AddContent inserts the
                    // result as text, so it is escaped.
                    message.AddContent(14, string.Format(Resources.NewVersionMustBeInstalled, Version));
                }));
                row.CloseComponent();
            }));
            content.CloseComponent();
        }));
        builder.AddComponentParameter(15, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<DialogActionButton>(16);
            actions.AddComponentParameter(17, "Color", Color.Dark);
            // No cancel action is rendered here; install is the only button.
            actions.AddComponentParameter(18, "OnClick", EventCallback.Factory.Create(this, UpgradeAsync));
            actions.AddComponentParameter(19, "ChildContent", (RenderFragment)(installText =>
            {
                installText.AddContent(20, Resources.InstallUpgrade);
            }));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        // Runs once per component instance, so the sound plays when the dialog first appears and
        // not again on re-renders.
        SoundService.Trigger(Sound.SystemMessage);
    }

    private async Task UpgradeAsync()
    {
        // StartWaitAsync returns a disposable. The using block disposes it after both the delay
        // and the confirm call, and it does so even if ConfirmUpgradeAsync throws.
        using (await WaitService.StartWaitAsync(Resources.Upgrading))
        {
            // Fixed pause of 1000 ms while the wait indicator is showing, before the runner is
            // called.
            await Task.Delay(1000);
            if (UpgradeRunner is not null)
            {
                await UpgradeRunner.ConfirmUpgradeAsync(CancellationToken.None);
            }
        }
    }
}
