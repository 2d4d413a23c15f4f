/*
 * Wraps a KonButton so that a click can run a slow state action with a busy overlay and a disabled
 * state, optionally after a confirmation and until a state condition holds. It inherits
 * KonButton's parameters and forwards them to an inner KonButton, adding Disabled while
 * processing. On click it confirms, sets _processing and renders, invokes OnClick, waits on
 * WaitForCondition through IState, then clears _processing in finally. Any exception is logged,
 * reported and shown as an error snackbar instead of reaching the caller.
 */
using Dorroza.Components.Device;
using Dorroza.Logging;
using Dorroza.State;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Dorroza.Shell.Components.Buttons;

public class StateActionButton : KonButton
{
    /// <summary>
    /// This is true from after confirmation until the action ends. It drives Disabled, the overlay
    /// and the re-entry guard in OnClickAsync.
    /// </summary>
    private bool _processing;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Dorroza.Components.Device.KonButton>(0);
        __builder.AddComponentParameter(1, "Class", Class);
        __builder.AddComponentParameter(2, "Color", Color);
        __builder.AddComponentParameter(3, "Disabled", Disabled || _processing);
        __builder.AddComponentParameter(4, "DropShadow", DropShadow);
        __builder.AddComponentParameter(5, "Ripple", Ripple);
        __builder.AddComponentParameter(6, "StartIcon", StartIcon);
        __builder.AddComponentParameter(7, "EndIcon", EndIcon);
        __builder.AddComponentParameter(8, "FullWidth", FullWidth);
        __builder.AddComponentParameter(9, "Variant", Variant);
        __builder.AddComponentParameter(10, "Size", Size);
        __builder.AddComponentParameter(11, "Style", Style);
        __builder.AddComponentParameter(12, "OnClick",
            Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(
                this, OnClickAsync));
        __builder.AddAttribute(13, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder2 =>
        {
            __builder2.AddContent(14, ChildContent);
            __builder2.AddMarkupContent(15, "\n    ");
            // An absolutely positioned overlay with an indeterminate spinner covers the button
            // content, shown only while _processing is true.
            __builder2.OpenComponent<MudBlazor.MudOverlay>(16);
            __builder2.AddComponentParameter(17, "Visible", _processing);
            __builder2.AddComponentParameter(18, "Absolute", true);
            __builder2.AddAttribute(19, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
            {
                __builder3.OpenComponent<MudProgressCircular>(20);
                __builder3.AddComponentParameter(21, "Color", Color.Dark);
                __builder3.AddComponentParameter(22, "Size", Size.Small);
                __builder3.AddComponentParameter(23, "Indeterminate", true);
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }

    [Microsoft.AspNetCore.Components.Parameter]
    public Func<bool> WaitForCondition { get; set; }

    [Microsoft.AspNetCore.Components.Parameter]
    public Func<Task<bool>> Confirmation { get; set; }

    [Microsoft.AspNetCore.Components.Inject]
    private ISnackbar Snackbar { get; set; }

    [Microsoft.AspNetCore.Components.Inject]
    private IState State { get; set; }

    private async Task OnClickAsync()
    {
        // Ignores clicks that arrive while an action is running. Clicks made during the
        // confirmation prompt are not blocked, because _processing is set only after the prompt.
        if (_processing)
        {
            return;
        }

        if (Confirmation != null && !await Confirmation())
        {
            return;
        }

        _processing = true;
        // Renders now so the overlay and the disabled state appear before the awaited work starts.
        StateHasChanged();
        try
        {
            if (OnClick.HasDelegate)
            {
                await OnClick.InvokeAsync(null);

                // The condition keeps the overlay up until the state shows the result of the
                // action, not just until OnClick returns. It is awaited only when OnClick has a
                // delegate.
                if (WaitForCondition != null)
                {
                    await State.WaitForConditionAsync(WaitForCondition, 5000);
                }
            }
        }
        catch (Exception exception)
        {
            Logger.LogAndReportError(exception, "StateActionButton failed.");
            // The message of the exception is shown to the user, and duplicates are allowed so
            // repeated failures each produce their own snackbar.
            Snackbar.Add(exception.Message, Severity.Error, (SnackbarOptions config) =>
            {
                config.Icon =
                    "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 15h-2v-2h2v2zm0-4h-2V7h2v6z\"/>";
                config.ShowCloseIcon = true;
                config.VisibleStateDuration = 5000;
                config.DuplicatesBehavior = SnackbarDuplicatesBehavior.Allow;
            });
        }
        finally
        {
            // In finally, the flag is reset and the button re-rendered after both success and
            // failure.
            _processing = false;
            StateHasChanged();
        }
    }
}
