/*
 * Shows an order's display name in a centered row with the search text highlighted. The name can
 * be preceded by a prediction icon and by a warning icon for manually released orders.
 * OnInitialized looks up the order from State once, along with the item when an OrderItem id is
 * given. It then subscribes to the notifier's Released and Updated events, and Dispose removes
 * both handlers before calling the base. Because the lookup happens only at initialization, later
 * changes to the Order or OrderItem parameters are not resolved again.
 */
using Dorroza.State;
using Dorroza.State.Changes;
using Dorroza.Shell.Utilities;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Dorroza.Components.Device;

namespace Dorroza.Shell.Components.Display;

public class OrderName : BaseComponent
{
    [Parameter] public bool PredictionIcon { get; set; }
    [Parameter] public Guid Order { get; set; }
    [Parameter] public Guid? OrderItem { get; set; }
    [Parameter] public string HighlightedText { get; set; }
    [Inject] private IOrderChangeNotifier OrderChangeNotifier { get; set; }
    [Inject] private IOrderFormatter OrderFormatter { get; set; }

    private IOrder _order;
    private IOrderItem _orderItem;

    protected override void OnInitialized()
    {
        base.OnInitialized();

        // When no order is found, _order stays null and the render tree shows Resources.Unknown
        // instead of any icon or name.
        _order = State.GetOrder(Order);
        if (OrderItem != null && _order != null)
        {
            // FirstOrDefault leaves _orderItem null when no item has the given id, and
            // GetOrderName then omits the item number.
            _orderItem = _order.Items.FirstOrDefault(i => i.Id == OrderItem.Value);
        }

        OrderChangeNotifier.Released += OnOrderReleased;
        OrderChangeNotifier.Updated += OnOrderUpdated;
    }

    public override void Dispose()
    {
        OrderChangeNotifier.Released -= OnOrderReleased;
        OrderChangeNotifier.Updated -= OnOrderUpdated;

        base.Dispose();
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<KonStack>(0);
        __builder.AddComponentParameter(1, "Row", true);
        __builder.AddComponentParameter(2, "AlignItems", (object)(Nullable<AlignItems>)((MudBlazor.AlignItems.Center)));
        __builder.AddComponentParameter(3, "Spacing", 1);
        __builder.AddAttribute(4, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            if (_order != null) {
                if (PredictionIcon) {
                    __builder2.OpenComponent<PredictionIcon>(5);
                    __builder2.AddComponentParameter(6, "Order", _order);
                    __builder2.CloseComponent();
                }
                // The warning icon depends on ManuallyReleased, which is why OnOrderReleased
                // filters on that flag.
                if (_order.ManuallyReleased) {
                    __builder2.OpenComponent<MudIcon>(7);
                    __builder2.AddComponentParameter(8, "Size", (object)((MudBlazor.Size.Small)));
                    __builder2.AddComponentParameter(9, "Color", (object)((MudBlazor.Color.Warning)));
                    __builder2.AddComponentParameter(10, "Icon", (object)("<path d=\"M11 21h-1l1-7H7.5c-.58 0-.57-.32-.38-.66.19-.34.05-.08.07-.12C8.48 10.94 10.42 7.54 13 3h1l-1 7h3.5c.49 0 .56.33.47.51l-.07.15C12.96 17.55 11 21 11 21z\"/>"));
                    __builder2.CloseComponent();
                }
                __builder2.OpenComponent<MudHighlighter>(11);
                __builder2.AddComponentParameter(12, "Text", GetOrderName());
                __builder2.AddComponentParameter(13, "HighlightedText", HighlightedText);
                __builder2.CloseComponent();
            }
            else {
                __builder2.AddContent(14, Resources.Unknown);
            }
        }
        ));
        __builder.CloseComponent();
    }

    /// <summary>
    /// Takes the base name from the formatter and prefixes the item number only when the station
    /// setting is on and an item was resolved. For example, item 3 with name "Table 5" gives "#3 :
    /// Table 5".
    /// </summary>
    private string GetOrderName()
    {
        string orderName = OrderFormatter.GetOrderName(_order);

        if (CurrentStation.Settings.ItemNumberVisible && _orderItem != null)
        {
            return $"#{_orderItem.Number} : {orderName}";
        }

        return orderName;
    }

    /// <summary>
    /// Re-renders only for release changes of this order whose order is flagged as manually
    /// released; other releases are ignored.
    /// </summary>
    private void OnOrderReleased(OrderChange change)
    {
        if (change.Order.Id == Order && change.Order.ManuallyReleased)
        {
            ReRenderDebounced();
        }
    }

    /// <summary>
    /// Any update to this order re-renders through the base component's ReRenderDebounced, whatever
    /// field changed.
    /// </summary>
    private void OnOrderUpdated(OrderChange change)
    {
        if (change.Order.Id == Order)
        {
            ReRenderDebounced();
        }
    }
}
