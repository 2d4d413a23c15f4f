/*
 * Shows one make item as an ItemTemplate, filling it with the order item, its times, modifiers,
 * root item and workflow flag, plus chips and progress-bar fragments built from the same item. The
 * component subscribes to the item's Changed event when it initializes and unsubscribes in
 * Dispose. Every change schedules a debounced re-render, so the template picks up new values.
 */
using Dorroza.State;
using Dorroza.Shell.Components.Items;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Dorroza.Shell.Stations.Make.Dialogs.MakeItemDetails;

public class MakeItemDetailsCard : Dorroza.Shell.Components.BaseComponent
{
    [Parameter]
    public IMakeItem MakeItem { get; set; }

    /// <summary>
    /// Every value is read from MakeItem at render time, so new data reaches ItemTemplate only
    /// through a re-render. Parent is whatever OrderItem.GetRoot() returns, not a separate property
    /// of the make item.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ItemTemplate>(0);
        builder.AddComponentParameter(1, "Item", MakeItem.OrderItem);
        builder.AddComponentParameter(2, "ReleaseTime", MakeItem.ReleasedTime);
        builder.AddComponentParameter(3, "ExpectedReleaseTime", MakeItem.ExpectedReleaseTime);
        builder.AddComponentParameter(4, "Modifiers", MakeItem.Modifiers);
        builder.AddComponentParameter(5, "IsModifier", MakeItem.IsModifier);
        builder.AddComponentParameter(6, "Parent", MakeItem.OrderItem.GetRoot());
        builder.AddComponentParameter(7, "WorkflowMatched", MakeItem.OrderItem.WorkflowMatched);
        // Chips and ProgressBar are passed as RenderFragments whose lambdas capture this. They
        // read MakeItem when the template renders them, so they show the item's state at that
        // render.
        builder.AddAttribute(8, "Chips", (RenderFragment)(chips =>
        {
            chips.OpenComponent<ItemChips>(9);
            chips.AddComponentParameter(10, "Cancelled", MakeItem.IsCanceled);
            chips.AddComponentParameter(11, "Review", MakeItem.OrderItem.OrderItemReview);
            chips.AddComponentParameter(12, "PredictedDuration", MakeItem.Duration);
            chips.AddComponentParameter(13, "StartedTime", MakeItem.StartedTime);
            chips.CloseComponent();
        }));
        builder.AddAttribute(14, "ProgressBar", (RenderFragment)(progress =>
        {
            progress.OpenComponent<ItemProgressBar>(15);
            progress.AddComponentParameter(16, "IsCancelled", MakeItem.IsCanceled);
            progress.AddComponentParameter(17, "Status", MakeItem.Status);
            progress.AddComponentParameter(18, "Duration", MakeItem.Duration);
            progress.AddComponentParameter(19, "StartedTime", MakeItem.StartedTime);
            progress.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// MakeItem is dereferenced here without a check, so it must be set before initialization or a
    /// NullReferenceException is thrown.
    /// </summary>
    protected override void OnInitialized()
    {
        base.OnInitialized();

        MakeItem.Changed += this.ItemChanged;
    }

    public override void Dispose()
    {
        // The handler must be removed, otherwise the item keeps a reference to this component and
        // keeps scheduling re-renders after disposal.
        MakeItem.Changed -= this.ItemChanged;

        base.Dispose();
    }

    /// <summary>
    /// The change type is ignored. Each change leads to the same debounced re-render, so a burst of
    /// changes collapses into one render.
    /// </summary>
    private void ItemChanged(IMakeItem makeItem, MakeItemChangeType change)
    {
        ReRenderDebounced();
    }
}
