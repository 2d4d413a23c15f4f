/*
 * Draws a small colored dot with a tooltip describing an order's predicted finish. Both the
 * tooltip text and the color come from IPredictedFinishUtility. One handler is attached to the
 * notifier's Canceled, Finished and ExpectedFinishTimeChanged events, and Dispose detaches it from
 * all three. A change for the same order id triggers a debounced re-render. Nothing is rendered
 * unless the order has a priority and is not canceled.
 */
using Dorroza.State;
using Dorroza.State.Changes;
using Dorroza.Shell.Utilities;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Components.Display;

public class PredictionIcon : BaseComponent
{
    [Parameter] public IOrder Order { get; set; }
    [Inject] private IOrderChangeNotifier OrderChangeNotifier { get; set; }
    [Inject] private IPredictedFinishUtility PredictedFinishUtility { get; set; }

    protected override void OnInitialized()
    {
        base.OnInitialized();

        OrderChangeNotifier.Canceled += OnOrderChanged;
        OrderChangeNotifier.Finished += OnOrderChanged;
        OrderChangeNotifier.ExpectedFinishTimeChanged += OnOrderChanged;
    }

    public override void Dispose()
    {
        OrderChangeNotifier.Canceled -= OnOrderChanged;
        OrderChangeNotifier.Finished -= OnOrderChanged;
        OrderChangeNotifier.ExpectedFinishTimeChanged -= OnOrderChanged;

        base.Dispose();
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // When hidden, the component emits no markup at all, so the parent row loses no space for
        // it.
        if (GetVisibility())
        {
            __builder.OpenComponent<MudTooltip>(0);
            __builder.AddComponentParameter(1, "Text", PredictedFinishUtility.GetDisplay(Order, true));
            __builder.AddComponentParameter(2, "Placement", (object)((MudBlazor.Placement.Top)));
            __builder.AddComponentParameter(3, "Arrow", true);
            __builder.AddAttribute(4, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<MudIcon>(5);
                __builder2.AddComponentParameter(6, "Size", (object)((MudBlazor.Size.Small)));
                __builder2.AddComponentParameter(7, "Icon", (object)("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.47 2 2 6.47 2 12s4.47 10 10 10 10-4.47 10-10S17.53 2 12 2z\"/>"));
                __builder2.AddComponentParameter(8, "Color", (object)(PredictedFinishUtility.GetColor(Order)));
                // The inline width and height force the dot to 8px, overriding the Small icon
                // size.
                __builder2.AddComponentParameter(9, "Style", "width: 8px; height: 8px; margin-right: 2px;");
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }
    }

    /// <summary>
    /// Matches by id rather than by reference, so a change carrying another instance of the same
    /// order still counts. Order must be non-null here and in GetVisibility.
    /// </summary>
    private void OnOrderChanged(OrderChange change)
    {
        if (change.Order.Id == Order.Id)
        {
            ReRenderDebounced();
        }
    }

    /// <summary>
    /// After a Canceled event re-renders the component, this check returns false and the dot
    /// disappears.
    /// </summary>
    private bool GetVisibility()
    {
        return Order.Priority.HasValue && !Order.IsCanceled;
    }
}
