/*
 * Shows a ReadyButton for a released, non-cancelled expo order and tells it whether all items that
 * need making are finished. It re-renders on the order's Released and ItemStatus changes and on
 * make-status changes of the items present at initialization.
 */
using Dorroza.Shell.Components;
using Dorroza.Shell.Components.Buttons;
using Dorroza.State;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Linq;

namespace Dorroza.Shell.Stations.Expo.ExpoOrder.Buttons;

public class ReadyButtonContainer : BaseComponent
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Before release, or once the order is cancelled, nothing renders.
        if (this.ExpoOrder.IsReleased && !ExpoOrder.IsCanceled)
        {
            __builder.OpenComponent<ReadyButton>(0);
            __builder.AddComponentParameter(1, "Order", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Dorroza.State.IOrder>(this.ExpoOrder.Order));
            __builder.AddComponentParameter(2, "IsMade", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(IsMade()));
            __builder.CloseComponent();
        }
    }
    [Parameter]
    public IExpoOrder ExpoOrder { get; set; } = null!;

    protected override void OnInitialized()
    {
        base.OnInitialized();
        this.ExpoOrder.Changed += OnOrderChanged;

        // Attaches one handler to each item in Items at initialization.
        foreach (var item in this.ExpoOrder.Items)
        {
            item.Changed += OnItemChanged;
        }
    }

    public override void Dispose()
    {
        foreach (var item in this.ExpoOrder.Items)
        {
            item.Changed -= OnItemChanged;
        }

        this.ExpoOrder.Changed -= OnOrderChanged;
        base.Dispose();
    }

    /// <summary>
    /// Counts the items still blocking, skipping cancelled and expo-only ones. For example, with
    /// one cancelled item, one expo-only item and one finished item, the count is 0 and the result
    /// is true. An empty item list also gives true.
    /// </summary>
    private bool IsMade()
        => this.ExpoOrder.Items.Count(i => !i.IsCanceled && !i.IsExpoOnly && i.MakeStatus != Status.Finished) == 0;

    private void OnItemChanged(IExpoItem expoItem, ExpoItemChangeType change)
    {
        // Only an item's make status change re-renders the button among the item's changes.
        if (change == ExpoItemChangeType.MakeStatusChanged)
        {
            ReRender();
        }
    }

    private void OnOrderChanged(IExpoOrder expoOrder, ExpoOrderChangeType change)
    {
        if (change == ExpoOrderChangeType.Released)
        {
            ReRender();
        }
        else if (change == ExpoOrderChangeType.ItemStatus)
        {
            ReRender();
        }
    }
}
