/*
 * Renders exactly one small filled chip describing an order. It takes the first case that matches,
 * checked in the order cancelled, finished, started and released, and otherwise shows pending.
 * From initialization until disposal it listens on the order change notifier's Ready event. When a
 * change carries the same order Id, it calls ReRender so the branches are evaluated again against
 * the Order properties.
 */
using Dorroza.State;
using Dorroza.State.Changes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Components.Chips;

/// <summary>A chip that describes the status of an order</summary>
public class OrderStatusChip : BaseComponent
{
    /// <summary>Notifies when an order is changed</summary>
    [Inject] private IOrderChangeNotifier OrderChangeNotifier { get; set; }

    /// <summary>The order to be described</summary>
    [Parameter] public IOrder? Order { get; set; }

    /// <inheritdoc/>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Order must be set: the null-forgiving operator only silences the warning, so a null
        // Order throws here. Cancellation is tested first, so a cancelled order that also has
        // start or finish times still shows Canceled.
        if (Order!.IsCanceled)
        {
            // Each branch uses its own block of sequence numbers (0 to 6, 7 to 13, and so on) and
            // returns after closing its chip, so only one chip is emitted per render.
            builder.OpenComponent<MudChip<string>>(0);
            builder.AddComponentParameter(1, "Size", (Size?)Size.Small);
            builder.AddComponentParameter(2, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm5 11H7v-2h10v2z\"/>");
            builder.AddComponentParameter(3, "Variant", (Variant?)Variant.Filled);
            builder.AddComponentParameter(4, "Color", (Color?)Color.Dark);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(label => label.AddContent(6, Resources.Canceled)));
            builder.CloseComponent();
            return;
        }

        // This is checked before StartedTime, so an order that is finished and also has a
        // StartedTime shows Finished rather than In progress.
        if (Order.IsFinished)
        {
            builder.OpenComponent<MudChip<string>>(7);
            builder.AddComponentParameter(8, "Size", (Size?)Size.Small);
            builder.AddComponentParameter(9, "Icon", "<path d=\"M0 0h24v24H0V0zm0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M16.59 7.58L10 14.17l-3.59-3.58L5 12l5 5 8-8zM12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm0 18c-4.42 0-8-3.58-8-8s3.58-8 8-8 8 3.58 8 8-3.58 8-8 8z\"/>");
            builder.AddComponentParameter(10, "Variant", (Variant?)Variant.Filled);
            builder.AddComponentParameter(11, "Color", (Color?)Color.Dark);
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(label => label.AddContent(13, Resources.Finished)));
            builder.CloseComponent();
            return;
        }

        // From here on the chips have no icon; an order with both StartedTime and ReleasedTime
        // shows In progress.
        if (Order.StartedTime.HasValue)
        {
            builder.OpenComponent<MudChip<string>>(14);
            builder.AddComponentParameter(15, "Size", (Size?)Size.Small);
            builder.AddComponentParameter(16, "Variant", (Variant?)Variant.Filled);
            builder.AddComponentParameter(17, "Color", (Color?)Color.Success);
            builder.AddAttribute(18, "ChildContent", (RenderFragment)(label => label.AddContent(19, Resources.InProgress)));
            builder.CloseComponent();
            return;
        }

        if (Order.ReleasedTime.HasValue)
        {
            builder.OpenComponent<MudChip<string>>(20);
            builder.AddComponentParameter(21, "Size", (Size?)Size.Small);
            builder.AddComponentParameter(22, "Variant", (Variant?)Variant.Filled);
            builder.AddComponentParameter(23, "Color", (Color?)Color.Primary);
            builder.AddAttribute(24, "ChildContent", (RenderFragment)(label => label.AddContent(25, Resources.Released)));
            builder.CloseComponent();
            return;
        }

        // This is the fallback for an order that is neither cancelled nor finished and has no
        // started or released time.
        builder.OpenComponent<MudChip<string>>(26);
        builder.AddComponentParameter(27, "Size", (Size?)Size.Small);
        builder.AddComponentParameter(28, "Variant", (Variant?)Variant.Filled);
        builder.AddComponentParameter(29, "Color", (Color?)Color.Default);
        builder.AddAttribute(30, "ChildContent", (RenderFragment)(label => label.AddContent(31, Resources.Pending)));
        builder.CloseComponent();
    }

    /// <inheritdoc/>
    protected override void OnInitialized()
    {
        base.OnInitialized();
        // The notifier holds a reference to this handler, so the matching removal in Dispose is
        // what stops it from calling into a disposed component.
        OrderChangeNotifier.Ready += OnOrderChanged;
    }

    /// <inheritdoc/>
    public override void Dispose()
    {
        OrderChangeNotifier.Ready -= OnOrderChanged;
        base.Dispose();
    }

    /// <summary>Responds to changed orders</summary>
    /// <param name="change">The fact that an order has changed</param>
    private void OnOrderChanged(OrderChange change)
    {
        // The event fires for changes to any order; comparing Ids limits re-rendering to changes
        // for this chip's own order.
        if (change.Order.Id == Order!.Id)
        {
            ReRender();
        }
    }
}
