/*
 * Shows upgrade download progress in a snackbar. While an upgrade is active, it renders a version
 * message above a rounded bar that turns Success at 100 percent; otherwise it shows an
 * indeterminate bar. OnInitialized captures the active upgrade once and subscribes to its
 * DownloadPercentChanged event, and Dispose unsubscribes from that captured instance. Rendering
 * reads UpgradeService.ActiveUpgrade live. An upgrade that appears after initialization is
 * therefore drawn on the next render, but its progress events are not subscribed.
 */
using Dorroza.Components.Device;
using Dorroza.Upgrade;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Components.Display;

public class UpgradeDownloadProgress : ComponentBase, IDisposable
{
    [Inject] private IUpgradeService UpgradeService { get; set; }

    /// <summary>
    /// Kept so that Dispose detaches the handler from the same object it was attached to, even if
    /// ActiveUpgrade changes meanwhile.
    /// </summary>
    private IActiveUpgrade _activeUpgrade;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        if (UpgradeService.ActiveUpgrade != null)
        {
            // The style element widens every snackbar message container to full width while this
            // is rendered, so the stack and bar can span it.
            __builder.AddMarkupContent(0, "<style>\n        .mud-snackbar-content-message {\n            width: 100%;\n        }\n    </style>");
            __builder.OpenComponent<KonStack>(1);
            __builder.AddComponentParameter(2, "AlignItems", (object)(Nullable<AlignItems>)((MudBlazor.AlignItems.Center)));
            __builder.AddComponentParameter(3, "Style", "width: 100%;");
            __builder.AddAttribute(4, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<MudText>(5);
                __builder2.AddComponentParameter(6, "Typo", (object)((MudBlazor.Typo.body2)));
                __builder2.AddComponentParameter(7, "Color", (object)((MudBlazor.Color.Default)));
                __builder2.AddComponentParameter(8, "Class", "mb-1");
                __builder2.AddAttribute(9, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    // The version number is inserted into the localized UpgradeStarting format
                    // string.
                    __builder3.AddContent(10, String.Format(Resources.UpgradeStarting, UpgradeService.ActiveUpgrade.Version));
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(11, "\n        ");
                __builder2.OpenComponent<MudProgressLinear>(12);
                __builder2.AddComponentParameter(13, "Color", (object)(GetColor(UpgradeService.ActiveUpgrade.DownloadPercent)));
                // DownloadPercent is an int, so it is cast to the double the progress bar's Value
                // expects; 45 shows as 45.0.
                __builder2.AddComponentParameter(14, "Value", (object)(double)UpgradeService.ActiveUpgrade.DownloadPercent);
                __builder2.AddComponentParameter(15, "Rounded", true);
                __builder2.AddComponentParameter(16, "Class", "my-1");
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }
        else {
            __builder.OpenComponent<MudProgressLinear>(17);
            __builder.AddComponentParameter(18, "Indeterminate", true);
            __builder.AddComponentParameter(19, "Rounded", true);
            __builder.AddComponentParameter(20, "Class", "my-1");
            __builder.CloseComponent();
        }
    }

    protected override void OnInitialized()
    {
        _activeUpgrade = UpgradeService.ActiveUpgrade;

        // With no upgrade active at initialization, nothing is subscribed and the bar only updates
        // when something else re-renders.
        if (_activeUpgrade != null)
        {
            _activeUpgrade.DownloadPercentChanged += OnDownloadPercentChanged;
        }
    }

    public void Dispose()
    {
        if (_activeUpgrade != null)
        {
            _activeUpgrade.DownloadPercentChanged -= OnDownloadPercentChanged;
        }
    }

    private void OnDownloadPercentChanged()
    {
        // InvokeAsync routes StateHasChanged through the component's dispatcher, because the event
        // may be raised outside the renderer's context.
        InvokeAsync(StateHasChanged);
    }

    private Color GetColor(int progress)
    {
        // Only exactly 100 switches to Success; 99 stays Primary, and so does any value above 100.
        return progress == 100 ? Color.Success : Color.Primary;
    }
}
