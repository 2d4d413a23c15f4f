/*
 * Keeps an in-progress make item visible until it is finished, then hides it with an inline style
 * and notifies the parent through OnDisappearing. The item's Changed event is subscribed in
 * OnInitialized and unsubscribed in Dispose, so notifications arrive only while the component is
 * alive.
 */
using Dorroza.Shell.Components;
using Dorroza.State;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Stations.Make.MakeItem;

public partial class DisappearingMakeItemInProgress : BaseComponent
{
    [Parameter]
    public IMakeItem MakeItem { get; set; } = null!;

    [Parameter]
    public bool FinishOnly { get; set; }

    [Parameter]
    public EventCallback OnDisappearing { get; set; }

    /// <summary>
    /// Uses visibility rather than removal, so the hidden element still takes up its layout space.
    /// </summary>
    private string Style =>
        Hide
            ? "visibility: hidden !important;"
            : "";

    private bool Hide => MakeItem.IsFinished;

    protected override void OnInitialized()
    {
        base.OnInitialized();

        MakeItem.Changed += OnMakeItemChanged;
    }

    public override void Dispose()
    {
        // Unsubscribing first stops the item from calling ReRender on a disposed component.
        MakeItem.Changed -= OnMakeItemChanged;

        base.Dispose();
    }

    private void OnMakeItemChanged(IMakeItem makeItem, MakeItemChangeType changeType)
    {
        // Other change types are ignored even when the item is already finished.
        if (changeType == MakeItemChangeType.Status && Hide)
        {
            ReRender();

            if (OnDisappearing.HasDelegate)
            {
                // InvokeAsync runs the callback on the component's dispatcher because this handler
                // is entered from the item's event, not from a Blazor lifecycle call; the task is
                // discarded, so the handler does not wait for the parent.
                _ = InvokeAsync(OnDisappearing.InvokeAsync);
            }
        }
    }
}
