/*
 * Hides a released make item once it has started or finished, then tells the parent through
 * OnDisappearing. The item's Changed event is subscribed in OnInitialized and unsubscribed in
 * Dispose.
 */
using Dorroza.Shell.Components;
using Dorroza.State;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Stations.Make.MakeItem;

public partial class DisappearingMakeItemReleased : BaseComponent
{
    [Parameter]
    public IMakeItem MakeItem { get; set; } = null!;

    [Parameter]
    public EventCallback OnDisappearing { get; set; }

    private string Style =>
        Hide
            ? "visibility: hidden !important;"
            : "";

    /// <summary>
    /// Hidden as soon as work begins. For example, IsStarted true with IsFinished false already
    /// hides the item, and so does IsFinished true alone.
    /// </summary>
    private bool Hide => MakeItem.IsStarted || MakeItem.IsFinished;

    protected override void OnInitialized()
    {
        base.OnInitialized();

        MakeItem.Changed += OnMakeItemChanged;
    }

    public override void Dispose()
    {
        MakeItem.Changed -= OnMakeItemChanged;

        base.Dispose();
    }

    private void OnMakeItemChanged(IMakeItem makeItem, MakeItemChangeType changeType)
    {
        if (changeType
                is MakeItemChangeType.Status
                or MakeItemChangeType.Status
            && Hide)
        {
            // ReRender applies the hidden Style before the parent hears of it, so the item is
            // hidden even when no handler is attached.
            ReRender();

            if (OnDisappearing.HasDelegate)
            {
                // The returned task is dropped, so this event handler returns without awaiting the
                // parent's callback.
                _ = InvokeAsync(OnDisappearing.InvokeAsync);
            }
        }
    }
}
