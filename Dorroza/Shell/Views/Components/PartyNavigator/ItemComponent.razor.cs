/*
 * Renders one order line in the party navigator and picks its border and background from the
 * item's voided, sent, held and selected flags. It keeps a single SelectionsChanged handler on the
 * current order, so selection changes made elsewhere re-render the line. The handler moves when
 * the Order parameter changes and is removed on Dispose. Each action method selects this item,
 * runs a named button function through the processor, then clears selections.
 */
using System;
using System.Threading.Tasks;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Shell.Models;
using Dorroza.Shell.Models.OrderViews;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Views.Bases;
using Dorroza.Shell.Views.Components.PartyNavigator;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Views.Components.PartyNavigator;

public partial class ItemComponent : BaseOrderingComponent
{
    private SwipeToDeleteComponent swipeToDeleteComponent;
    /// <summary>
    /// Compared by reference, so any new order object triggers a resubscribe.
    /// </summary>
    private object subscribedOrder;
    private Action unsubscribeSelectionsChanged;

    [Parameter]
    public OrderItemView Item { get; set; }
    [Parameter]
    public PartyNavigatorItemGroupType ItemGroupType { get; set; }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();

        if (Order != null && !ReferenceEquals(Order, subscribedOrder))
        {
            // One handler is kept per order; it is moved when the order changes and removed on dispose.
            unsubscribeSelectionsChanged?.Invoke();
            // Captured in a local so the unsubscribe lambda detaches from this order, not from
            // whatever Order holds later.
            var order = Order;
            order.SelectionsChanged += OnSelectionsChanged;
            subscribedOrder = order;
            unsubscribeSelectionsChanged = () => order.SelectionsChanged -= OnSelectionsChanged;
        }
    }

    private void OnSelectionsChanged(object sender, EventArgs e)
    {
        // InvokeAsync puts the re-render on the component's dispatcher, because the event may be
        // raised from outside it.
        InvokeAsync(StateHasChanged);
    }

    public override void Dispose()
    {
        // Without this, the order's event would keep a reference to the disposed component and
        // keep calling it.
        unsubscribeSelectionsChanged?.Invoke();
        unsubscribeSelectionsChanged = null;
        subscribedOrder = null;
        base.Dispose();
    }

    public string GetItemContainerStyle()
    {
        // Voided wins over every other flag. Unsent items are coloured held or unsent, and sent
        // items get the sent colour. A voided held item therefore gets the voided border.
        var style = "border-left: solid 8px;";

        if (Item.Voided)
        {
            return style + $"border-left-color: {UIState.Theme.ItemVoidedBorder};";
        }
        else
        {
            if (!Item.IsSent)
            {
                if (Item.Held)
                {
                    return style + $"border-left-color: {UIState.Theme.ItemHeldBorder};";
                }
                else
                {
                    return style + $"border-left-color: {UIState.Theme.ItemUnsentBorder};";
                }
            }
            else
                return style + $"border-left-color: {UIState.Theme.ItemSentBorder};";
        }
    }

    public string GetItemStyle()
    {
        // Rows are a fixed 40px. Voided beats selected, and a non-voided, unselected item gets no
        // background.
        var style = "height: 40px;";

        if (Item.Voided)
        {
            return style + $"background-color: {UIState.Theme.ItemVoidedBackground};";
        }
        else
        {
            if (Item.Selected)
            {
                return style + $"background-color: {UIState.Theme.ItemSelectedBackground};";
            }
            else
                return style;
        }
    }

    public void ItemClicked()
    {
        if (Order.Closed)
        {
            return;
        }

        // Taps are ignored while another action on this item is running.
        if (State == ComponentState.Processing)
        {
            return;
        }

        // Closes the swipe drawer before the selection is toggled.
        swipeToDeleteComponent.DrawerOpen = false;

        Order.SetItemSelection(Item.Id, !Item.Selected, false, true);
    }

    public async Task SetMessageOnItemAsync()
    {
        if (Order.Closed)
        {
            return;
        }

        // Processing is set before the CanSetMessage check, and Rendered is restored whether or
        // not the check passes.
        State = ComponentState.Processing;

        if (Item.CanSetMessage)
        {
            // Selecting the item first makes the SetItemMessage function act on it; clearing
            // afterwards drops that selection.
            Order.SetItemSelection(Item.Id, true, true, true);
            await ButtonFunctionProcessor.ProcessAsync("SetItemMessage", new SetItemMessageParameters());
            Order.ClearSelections(true);
        }

        State = ComponentState.Rendered;
    }

    public async Task SetSeatOnItemAsync()
    {
        if (Order.Closed)
        {
            return;
        }

        State = ComponentState.Processing;

        if (Item.CanSetSeat)
        {
            Order.SetItemSelection(Item.Id, true, true, true);
            // Follows the message flow, gated by CanSetSeat.
            await ButtonFunctionProcessor.ProcessAsync("Seat", new SeatParameters());
            Order.ClearSelections(true);
        }

        State = ComponentState.Rendered;
    }

    public async Task SetCourseOnItemAsync()
    {
        if (Order.Closed)
        {
            return;
        }

        State = ComponentState.Processing;

        if (Item.CanSetCourse)
        {
            Order.SetItemSelection(Item.Id, true, true, true);
            // Follows the message flow, gated by CanSetCourse.
            await ButtonFunctionProcessor.ProcessAsync("Course", new CourseParameters());
            Order.ClearSelections(true);
        }
        
        State = ComponentState.Rendered;
    }

    public async Task UpdateQuantityOnItemAsync()
    {
        if (Order.Closed)
        {
            return;
        }
        
        State = ComponentState.Processing;
        // Unlike message, seat and course, quantity has no capability check before running.
        Order.SetItemSelection(Item.Id, true, true, true);

        await ButtonFunctionProcessor.ProcessAsync("Quantity", new QuantityParameters
        {
            Quantity = 0
        });

        Order.ClearSelections(true);
        State = ComponentState.Rendered;
    }

    public async Task DeleteItemAsync()
    {
        // Delete neither checks Order.Closed nor changes State. It closes the drawer, selects the
        // item and runs Delete with null parameters.
        swipeToDeleteComponent.DrawerOpen = false;
        Order.SetItemSelection(Item.Id, true, true, true);
        await ButtonFunctionProcessor.ProcessAsync("Delete", null);
        Order.ClearSelections(true);
    }
}
