/*
 * Renders one payment as a list row wrapped in a SwipeToDeleteComponent. The row shows the
 * payment's name, its amount in currency format and a PaymentActionsComponent menu, and it gets a
 * highlight class while the payment is selected. Clicking the row toggles the payment's selection
 * on the order, and a completed swipe deletes the payment through the "Delete" button function.
 * The row also subscribes to the order's SelectionsChanged event. That subscription is replaced
 * whenever parameters are set and removed on Dispose, so selection changes made elsewhere
 * re-render the row.
 */
using Dorroza.Ordering.State;
using Dorroza.Shell.Models.OrderViews;
using Dorroza.Shell.Views.Bases;
using Dorroza.State;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using static Dorroza.Shell.Resources;
using Icons = Dorroza.Shell.Views.Icons;

namespace Dorroza.Shell.Views.Components.PartyNavigator;
public class PaymentComponent : BaseOrderingComponent
{
    /// <summary>
    /// Filled by the reference capture during rendering and null until the first render, so
    /// PaymentClicked and DeletePaymentAsync depend on the row having rendered.
    /// </summary>
    private SwipeToDeleteComponent swipeToDeleteComponent;
    /// <summary>
    /// Removes the SelectionsChanged handler from the order it was attached to; null while no
    /// handler is attached.
    /// </summary>
    private Action unsubscribeSelectionsChanged;
    
    [Parameter] public OrderPaymentView Payment { get; set; }
    
    protected override void OnParametersSet()
    {
        base.OnParametersSet();

        // Without removing the earlier subscription first, each parameter update would add another
        // handler, and one event would then trigger several renders.
        unsubscribeSelectionsChanged?.Invoke();
        unsubscribeSelectionsChanged = null;

        if (Order != null)
        {
            // The handler from the previous parameter set is removed above, so only one handler
            // is attached to the current order at a time; it re-renders this row.
            var order = Order;
            order.SelectionsChanged += OnSelectionsChanged;
            unsubscribeSelectionsChanged = () => order.SelectionsChanged -= OnSelectionsChanged;
        }
    }

    /// <summary>
    /// The event may be raised outside the renderer's synchronization context, so InvokeAsync
    /// marshals StateHasChanged onto it.
    /// </summary>
    private void OnSelectionsChanged(object sender, EventArgs e) => InvokeAsync(StateHasChanged);

    public override void Dispose()
    {
        // Detaching here keeps the order from holding this disposed row and calling
        // StateHasChanged on it.
        unsubscribeSelectionsChanged?.Invoke();
        unsubscribeSelectionsChanged = null;
        base.Dispose();
    }

    public void PaymentClicked()
    {
        // Selection is left unchanged on a closed order.
        if (Order.Closed) return;

        swipeToDeleteComponent.DrawerOpen = false;
        // Passing the negated Selected flag toggles the selection: a selected payment becomes
        // unselected and an unselected one becomes selected.
        Order.SetPaymentSelection(Payment.Id, !Payment.Selected, false, true);
    }

    public async Task DeletePaymentAsync()
    {
        swipeToDeleteComponent.DrawerOpen = false;
        // Follows the same select-then-"Delete" sequence as the menu's delete item.
        Order.SetPaymentSelection(Payment.Id, true, true, true);
        await ButtonFunctionProcessor.ProcessAsync("Delete", null);
        // Clears the whole order's selection after processing, which the menu's delete path does
        // not do.
        Order.ClearSelections(true);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SwipeToDeleteComponent>(0);
        // A completed swipe in SwipeToDeleteComponent invokes DeletePaymentAsync.
        builder.AddAttribute(1, "OnDelete", EventCallback.Factory.Create(this, DeletePaymentAsync));
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(swipeContent =>
        {
            swipeContent.OpenComponent<MudListItem<string>>(3);
            swipeContent.AddAttribute(4, "Style", "height: 40px");
            swipeContent.AddAttribute(5, "Ripple", false);
            // This class follows Payment.Selected, and the SelectionsChanged subscription
            // re-renders the row so the highlight stays current.
            swipeContent.AddAttribute(6, "Class", Payment.Selected ? "party-nav-selected" : "");
            swipeContent.AddAttribute(7, "Gutters", false);
            swipeContent.AddAttribute(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, PaymentClicked));
            swipeContent.AddAttribute(9, "ChildContent", (RenderFragment)(itemContent =>
            {
                itemContent.OpenComponent<MudStack>(10);
                itemContent.AddAttribute(11, "Row", true);
                itemContent.AddAttribute(12, "Justify", (MudBlazor.Justify?)MudBlazor.Justify.SpaceBetween);
                itemContent.AddAttribute(13, "AlignItems", (MudBlazor.AlignItems?)MudBlazor.AlignItems.Center);
                itemContent.AddAttribute(14, "Style", "height: 40px;");
                itemContent.AddAttribute(15, "Class", "pl-2 pr-1 ma-0");
                itemContent.AddAttribute(16, "ChildContent", (RenderFragment)(stackContent =>
                {
                    stackContent.OpenComponent<MudElement>(17);
                    stackContent.AddAttribute(18, "ChildContent", (RenderFragment)(nameContent =>
                    {
                        nameContent.AddContent(19, Payment.Name);
                    }));
                    stackContent.CloseComponent();
                    stackContent.AddMarkupContent(20, "\n            ");
                    stackContent.OpenComponent<MudSpacer>(21);
                    stackContent.CloseComponent();
                    stackContent.AddMarkupContent(22, "\n            ");
                    stackContent.OpenComponent<MudElement>(23);
                    stackContent.AddAttribute(24, "Style", "padding: 0 6px;");
                    stackContent.AddAttribute(25, "ChildContent", (RenderFragment)(amountContent =>
                    {
                        // Lowercase "c" gives the same currency format as the "C" used in the
                        // actions menu header.
                        amountContent.AddContent(26, Payment.Amount.ToString("c"));
                    }));
                    stackContent.CloseComponent();
                    stackContent.AddMarkupContent(27, "  \n            ");
                    stackContent.OpenComponent<MudElement>(28);
                    stackContent.AddAttribute(29, "ChildContent", (RenderFragment)(actionsContent =>
                    {
                        actionsContent.OpenComponent<PaymentActionsComponent>(30);
                        // The nested menu receives the same payment object as this row.
                        actionsContent.AddAttribute(31, "Payment", Payment);
                        actionsContent.CloseComponent();
                    }));
                    stackContent.CloseComponent();
                }));
                itemContent.CloseComponent();
            }));
            swipeContent.CloseComponent();
        }));
        // The reference capture comes after the component's attributes, as Blazor requires, and it
        // stores the SwipeToDeleteComponent instance that the click and delete handlers use.
        builder.AddComponentReferenceCapture(32, component => swipeToDeleteComponent = (SwipeToDeleteComponent)component);
        builder.CloseComponent();
    }
}
