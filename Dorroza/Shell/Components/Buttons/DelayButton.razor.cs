/*
 * Provides a button that runs its inherited OnClick callback and then stays locked, showing a
 * spinner overlay, until Delay milliseconds after that callback finishes. It renders an inner
 * KonButton that receives the inherited look parameters, but the button's own OnClickAsync is the
 * click handler, and _processing is ORed into Disabled. OnClickAsync sets _processing and
 * re-renders, awaits the callback, then asks IActionScheduler to run Refresh at a later time and
 * keeps the returned id. Refresh clears the flag and re-renders. Dispose hands the stored id to
 * ActionScheduler.Cancel.
 */
using System;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;
using Dorroza.Components.Device;
using MudBlazor;

namespace Dorroza.Shell.Components.Buttons;

public class DelayButton : KonButton, IDisposable
{
    #region Injects
    [Inject]
    private IActionScheduler ActionScheduler
    {
        get; set;
    }
    #endregion

    #region Parameters
    /// <summary>
    /// Milliseconds added to DateTimeOffset.Now when scheduling Refresh; the default is 1000.
    /// </summary>
    [Parameter]
    public int Delay { get; set; } = 1000;
    #endregion

    #region Fields
    /// <summary>
    /// True from the start of a handled click until Refresh runs. It feeds Disabled and the
    /// overlay's Visible, and it makes OnClickAsync ignore further taps.
    /// </summary>
    private bool _processing;
    /// <summary>
    /// Id returned by RunAt for the most recent Refresh. It stays null until a click with a
    /// delegate has finished.
    /// </summary>
    private Guid? _taskId;
    #endregion

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<global::Dorroza.Components.Device.KonButton>(0);
        __builder.AddComponentParameter(1, "Class", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(this.Class));
        __builder.AddComponentParameter(2, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(this.Color));
        // The caller's Disabled and the lock both disable the inner button, so it can't be tapped
        // while the lock is held.
        __builder.AddComponentParameter(3, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Boolean>((this.Disabled || _processing)));
        __builder.AddComponentParameter(4, "DropShadow", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Boolean>(this.DropShadow));
        __builder.AddComponentParameter(5, "Ripple", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Boolean>(this.Ripple));
        __builder.AddComponentParameter(6, "StartIcon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(this.StartIcon));
        __builder.AddComponentParameter(7, "EndIcon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(this.EndIcon));
        __builder.AddComponentParameter(8, "FullWidth", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Boolean>(this.FullWidth));
        __builder.AddComponentParameter(9, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Variant>(this.Variant));
        __builder.AddComponentParameter(10, "Size", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Size>(this.Size));
        __builder.AddComponentParameter(11, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(this.Style));
        // The inner button's click goes to OnClickAsync rather than straight to the inherited
        // OnClick, so every tap passes through the lock check.
        __builder.AddComponentParameter(12, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnClickAsync)));
        // The caller's content is rendered first, followed by an overlay holding a small
        // indeterminate spinner that shows only while _processing is true.
        __builder.AddAttribute(13, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddContent(14, this.ChildContent);
            __builder2.AddMarkupContent(15, "\n    ");
            __builder2.OpenComponent<global::MudBlazor.MudOverlay>(16);
            __builder2.AddComponentParameter(17, "Visible", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Boolean>(_processing));
            // Absolute positions the overlay over the button itself rather than over the whole
            // page.
            __builder2.AddComponentParameter(18, "Absolute", true);
            __builder2.AddAttribute(19, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<global::MudBlazor.MudProgressCircular>(20);
                __builder3.AddComponentParameter(21, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(global::MudBlazor.Color.Primary));
                __builder3.AddComponentParameter(22, "Size", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Size>(global::MudBlazor.Size.Small));
                __builder3.AddComponentParameter(23, "Indeterminate", true);
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }
    
    #region IDisposable

    public void Dispose()
    {
        // _taskId is null here if no handled click has happened yet.
        ActionScheduler.Cancel(_taskId);
    }

    #endregion

    /// <summary>
    /// Called by the scheduler rather than by a UI event, so the re-render is dispatched through
    /// InvokeAsync instead of calling StateHasChanged directly.
    /// </summary>
    private void Refresh()
    {
        _processing = false;
        InvokeAsync(StateHasChanged);
    }

    private async Task OnClickAsync()
    {
        // A tap during the lock returns at once, so the callback is never run twice in overlap.
        if (_processing)
        {
            return;
        }

        // With no delegate attached, a tap does nothing: no lock is taken and no Refresh is
        // scheduled.
        if (OnClick.HasDelegate)
        {
            _processing = true;
            // Re-renders before awaiting, so the disabled state and the spinner appear while the
            // callback is still running.
            StateHasChanged();
            try
            {
                await OnClick.InvokeAsync(null);
            }
            finally
            {
                // The delay is counted from when the handler finishes, not from the tap. With Delay
                // 1000 and a 300 ms handler, the button unlocks about 1.3 s after the tap. If the
                // handler throws, Refresh is still scheduled so the button unlocks.
                _taskId = ActionScheduler.RunAt(DateTimeOffset.Now.AddMilliseconds(Delay), Refresh);
            }
        }
    }
}
