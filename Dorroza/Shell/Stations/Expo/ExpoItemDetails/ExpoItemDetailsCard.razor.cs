/*
 * Renders one expo item as an ItemTemplate card and fills its review-actions, chips and
 * progress-bar slots from the item, its order item and that order item's review. The component
 * keeps a single subscription to the Changed event of whichever item instance it currently shows.
 * OnInitialized attaches it, OnParametersSet moves it when the parent passes a different instance,
 * and Dispose detaches it. Every change the item raises is answered with ReRenderDebounced,
 * whatever the change type.
 */
using Dorroza.Components.Device;
using Dorroza.Shell.Components;
using Dorroza.Shell.Components.Items;
using Dorroza.Shell.Stations.Expo.ExpoOrder.Review;
using Dorroza.State;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Stations.Expo.ExpoItemDetails;

public class ExpoItemDetailsCard : BaseComponent
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<ItemTemplate>(0);
        __builder.AddComponentParameter(1, "ShowGuest", (object)true);
        __builder.AddComponentParameter(2, "Item", (object)((IStationItem)ExpoItem).OrderItem);
        __builder.AddComponentParameter(3, "ReleaseTime", (object)ExpoItem.ReleasedTime);
        __builder.AddComponentParameter(4, "IsModifier", (object)ExpoItem.IsModifier);
        // Parent receives whatever GetRoot returns for this item's order item, while Item at
        // sequence 2 receives the order item itself.
        __builder.AddComponentParameter(5, "Parent", (object)((IStationItem)ExpoItem).OrderItem.GetRoot());
        __builder.AddComponentParameter(6, "Modifiers", (object)ExpoItem.Modifiers);
        // The review-actions slot holds a row stack aligned to the end and centered vertically,
        // with ReviewActions inside it receiving both the item and its order.
        __builder.AddAttribute(7, "ReviewActions", (RenderFragment)((__builder2) =>
        {
            __builder2.OpenComponent<KonStack>(8);
            __builder2.AddComponentParameter(9, "Row", (object)true);
            __builder2.AddComponentParameter(10, "Class", (object)"d-flex ma-2");
            __builder2.AddComponentParameter(11, "Justify", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Justify?>(new global::MudBlazor.Justify?(global::MudBlazor.Justify.FlexEnd)));
            __builder2.AddComponentParameter(12, "AlignItems", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.AlignItems?>(new global::MudBlazor.AlignItems?(global::MudBlazor.AlignItems.Center)));
            __builder2.AddAttribute(13, "ChildContent", ((RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<ReviewActions>(14);
                __builder3.AddComponentParameter(15, "ExpoItem", (object)ExpoItem);
                __builder3.AddComponentParameter(16, "ExpoOrder", (object)ExpoOrder);
                __builder3.CloseComponent();
            })));
            __builder2.CloseComponent();
        }));
        __builder.AddAttribute(17, "Chips", (RenderFragment)((__builder2) =>
        {
            __builder2.OpenComponent<ItemChips>(18);
            // The chips take cancellation from CanceledTime having a value, while the progress bar
            // below reads IsCanceled, so the two come from different members.
            __builder2.AddComponentParameter(19, "Cancelled", (object)(ExpoItem.CanceledTime.HasValue));
            __builder2.AddComponentParameter(20, "Review", (object)((IStationItem)ExpoItem).OrderItem.OrderItemReview);
            __builder2.AddComponentParameter(21, "PredictedDuration", (object)ExpoItem.TotalDuration);
            __builder2.AddComponentParameter(22, "StartedTime", (object)ExpoItem.StartedTime);
            __builder2.CloseComponent();
        }));
        __builder.AddAttribute(23, "ProgressBar", (RenderFragment)((__builder2) =>
        {
            __builder2.OpenComponent<ItemProgressBar>(24);
            __builder2.AddComponentParameter(25, "IsCancelled", (object)ExpoItem.IsCanceled);
            // The status comes from GetStatus, so expo-only items appear finished on the bar.
            __builder2.AddComponentParameter(26, "Status", (object)GetStatus());
            __builder2.AddComponentParameter(27, "IsApproved", (object)IsApproved);
            __builder2.AddComponentParameter(28, "Duration", (object)ExpoItem.TotalDuration);
            __builder2.AddComponentParameter(29, "StartedTime", (object)ExpoItem.StartedTime);
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }
    [Parameter]
    public IExpoItem ExpoItem { get; set; } = null!;

    [Parameter]
    public IExpoOrder ExpoOrder { get; set; } = null!;

    /// <summary>
    /// True only for the Approved review status; every other status gives false.
    /// </summary>
    private bool IsApproved => ((IStationItem)ExpoItem).OrderItem.OrderItemReview.Status == OrderItemReviewStatus.Approved;

    /// <summary>
    /// Records the instance that actually holds the handler, so the handler can be detached from
    /// that instance after the ExpoItem parameter has been replaced.
    /// </summary>
    private IExpoItem? _subscribedItem;

    protected override void OnInitialized()
    {
        base.OnInitialized();
        _subscribedItem = ExpoItem;
        ExpoItem.Changed += ItemChanged;
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // The comparison is by reference, so passing the same instance again does nothing and no
        // second handler is attached. A different instance moves the subscription even if it holds
        // equal data.
        if (!ReferenceEquals(_subscribedItem, ExpoItem))
        {
            if (_subscribedItem != null)
                _subscribedItem.Changed -= ItemChanged;
            _subscribedItem = ExpoItem;
            ExpoItem.Changed += ItemChanged;
        }
    }

    public override void Dispose()
    {
        // Detaches from the stored instance rather than from ExpoItem, because the stored instance
        // is the one holding the handler.
        if (_subscribedItem != null)
            _subscribedItem.Changed -= ItemChanged;
        base.Dispose();
    }

    /// <summary>
    /// When IsExpoOnly is true the result is Finished, whatever MakeStatus holds. For example, an
    /// expo-only item with an unfinished make status still shows Finished.
    /// </summary>
    private Status GetStatus()
        => ExpoItem.IsExpoOnly ? Status.Finished : ExpoItem.MakeStatus;

    private void ItemChanged(IExpoItem expoItem, ExpoItemChangeType change)
    {
        ReRenderDebounced();
    }
}
