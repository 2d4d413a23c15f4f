/*
 * Icon-button counterpart of StateActionButton. It forwards inherited KonIconButton parameters to
 * an inner KonIconButton and, while an action runs, disables it and swaps Icon for ProcessingIcon.
 * A click invokes OnClick, optionally waits on WaitForCondition through IState, and shows
 * StateException failures in an error snackbar. There is no confirmation step and no early return
 * on re-entry. A repeat click is stopped only by the Disabled flag once the busy state has
 * rendered.
 */
using Dorroza.Components.Device;
using Dorroza.Logging;
using Dorroza.State;
using Dorroza.State.Services;
using MudBlazor;

namespace Dorroza.Shell.Components.Buttons;

public class StateActionIconButton : KonIconButton
{
    private bool _processing;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Dorroza.Components.Device.KonIconButton>(0);
        __builder.AddComponentParameter(1, "Class", Class);
        __builder.AddComponentParameter(2, "Color", Color);
        __builder.AddComponentParameter(3, "Disabled", Disabled || _processing);
        __builder.AddComponentParameter(4, "DropShadow", DropShadow);
        __builder.AddComponentParameter(5, "Ripple", Ripple);
        __builder.AddComponentParameter(6, "Icon", GetIcon());
        __builder.AddComponentParameter(7, "Variant", Variant);
        __builder.AddComponentParameter(8, "Size", Size);
        __builder.AddComponentParameter(9, "Style", Style);
        __builder.AddComponentParameter(10, "OnClick",
            Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(
                this, OnClickAsync));
        __builder.CloseComponent();
    }

    [Microsoft.AspNetCore.Components.Parameter]
    public Func<bool> WaitForCondition { get; set; }

    [Microsoft.AspNetCore.Components.Parameter]
    public string ProcessingIcon { get; set; } = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M6 2v6h.01L6 8.01 10 12l-4 4 .01.01H6V22h12v-5.99h-.01L18 16l-4-4 4-3.99-.01-.01H18V2H6zm10 14.5V20H8v-3.5l4-4 4 4zm-4-5l-4-4V4h8v3.5l-4 4z\"/>";

    [Microsoft.AspNetCore.Components.Inject]
    private ISnackbar Snackbar { get; set; }

    [Microsoft.AspNetCore.Components.Inject]
    private IState State { get; set; }

    private async Task OnClickAsync()
    {
        _processing = true;
        // Renders the disabled state and the processing icon before awaiting the action.
        StateHasChanged();
        try
        {
            if (OnClick.HasDelegate)
            {
                await OnClick.InvokeAsync(null);

                if (WaitForCondition != null)
                {
                    await State.WaitForConditionAsync(WaitForCondition, 5000);
                }

                // The flag is cleared after the action and the wait complete. The StateHasChanged
                // call after the try then shows the normal Icon again.
                _processing = false;
            }
        }
        catch (StateException e)
        {
            Logger.LogAndReportError(e, "StateActionIconButton failed.");
            Snackbar.Add(e.Message, Severity.Error, config =>
            {
                config.Icon =
                    "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 15h-2v-2h2v2zm0-4h-2V7h2v6z\"/>";
                config.ShowCloseIcon = true;
                config.VisibleStateDuration = 5000;
                config.DuplicatesBehavior = SnackbarDuplicatesBehavior.Allow;
            });
            _processing = false;
        }

        StateHasChanged();
    }

    /// <summary>
    /// Chooses the icon from _processing on each render.
    /// </summary>
    private string GetIcon()
    {
        return _processing
            ? ProcessingIcon
            : Icon;
    }
}
