/*
 * Wraps its child content in a clickable div that counts pointer-down taps to unlock a hidden
 * mode. After MinTapsForMessage taps, each tap shows a snackbar with the taps remaining. The tap
 * that reaches TapsRequired shows an activation snackbar, awaits OnActivate and then resets the
 * counter. The count is never reset by waiting, only by activation.
 */
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Dorroza.Shell.Components;

public class HiddenConfiguration : ComponentBase
{
    /// <summary>
    /// Snackbar durations in milliseconds, for the countdown message and the activation message.
    /// </summary>
    private const int SnackbarDurationMessage = 1500;
    private const int SnackbarDurationActivation = 2000;

    [Inject]
    private ISnackbar Snackbar { get; set; } = default!;

    [Parameter]
    public RenderFragment ChildContent { get; set; } = default!;

    [Parameter]
    public EventCallback OnActivate { get; set; }

    [Parameter]
    public int TapsRequired { get; set; } = 7;

    [Parameter]
    public int MinTapsForMessage { get; set; } = 3;

    private int _tapCount;

    private bool _activated;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "my-6");
        builder.AddAttribute(2, "onpointerdown", EventCallback.Factory.Create<PointerEventArgs>(this, HandleClick));
        builder.AddAttribute(3, "style", "cursor: pointer;");
        builder.AddContent(4, ChildContent);
        builder.CloseElement();
    }

    private async Task HandleClick()
    {
        if (_activated)
        {
            return;
        }

        _tapCount++;

        // With the defaults 7 and 3, taps 1 and 2 are silent, taps 3 to 6 show 4, 3, 2 and 1
        // remaining, and tap 7 activates.
        if (_tapCount < MinTapsForMessage)
        {
            return;
        }

        if (_tapCount < TapsRequired)
        {
            ShowRemainingTapsMessage();
        }
        else
        {
            await ActivateAdvancedMode();
        }
    }

    private void ShowRemainingTapsMessage()
    {
        var remainingTaps = TapsRequired - _tapCount;
        var message = string.Format(Resources.TapsLeft, remainingTaps);

        Snackbar.Add(message, configure: config =>
        {
            config.VisibleStateDuration = SnackbarDurationMessage;
        });
    }

    private async Task ActivateAdvancedMode()
    {
        // Setting the flag before awaiting OnActivate makes taps during the callback return early.
        // Clearing it afterwards, with the count at zero, lets the sequence start again.
        _activated = true;

        Snackbar.Add(Resources.AdministrationModeActivated, Severity.Success, configure: config =>
        {
            config.VisibleStateDuration = SnackbarDurationActivation;
        });

        await OnActivate.InvokeAsync();

        _tapCount = 0;
        _activated = false;
    }
}
