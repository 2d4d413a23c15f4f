/*
 * Renders one surcharge row of the party navigator inside a swipe-to-delete wrapper. The row shows
 * the name, the amount and the surcharge actions menu, and carries a highlight class while the
 * surcharge is selected. Clicking the row toggles the surcharge's selection on the order. The
 * wrapper's delete selects the surcharge, runs the "Delete" button function, then clears
 * selections. The component subscribes to the order's SelectionsChanged on every parameter set and
 * unsubscribes on dispose, so the highlight follows selection changes made elsewhere.
 */
using Dorroza.Shell.Models.OrderViews;
using Dorroza.Shell.Views.Bases;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;

namespace Dorroza.Shell.Views.Components.PartyNavigator;

public class SurchargeComponent : BaseOrderingComponent
{
    [Parameter]
    public OrderSurchargeView Surcharge { get; set; }

    /// <summary>
    /// Set by the reference capture when the wrapper renders; both handlers that close its drawer
    /// are raised from that rendered content.
    /// </summary>
    private SwipeToDeleteComponent? swipeToDeleteComponent;

    /// <summary>
    /// Removal delegate for the current SelectionsChanged subscription; null means no subscription
    /// is held.
    /// </summary>
    private Action? unsubscribeSelections;

    /// <summary>
    /// InvokeAsync queues the re-render on the component's dispatcher, because the event may be
    /// raised outside Blazor's render context.
    /// </summary>
    private void OnSelectionsChanged(object? sender, EventArgs e) => InvokeAsync(StateHasChanged);

    public override void Dispose()
    {
        // Unsubscribing stops the order's event from keeping this disposed component alive;
        // clearing the field makes a second Dispose do nothing here.
        unsubscribeSelections?.Invoke();
        unsubscribeSelections = null;
        base.Dispose();
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();

        // The old subscription is dropped first, so repeated parameter sets or a new Order
        // instance never stack handlers.
        unsubscribeSelections?.Invoke();
        unsubscribeSelections = null;

        if (Order is not null)
        {
            // Replaces any earlier handler so only one subscription exists; it is removed on dispose.
            var order = Order;
            order.SelectionsChanged += OnSelectionsChanged;
            unsubscribeSelections = () => order.SelectionsChanged -= OnSelectionsChanged;
        }
    }

    public void SurchargeClicked()
    {
        // On a closed order the click changes nothing, and the drawer is left as it is.
        if (Order.Closed)
        {
            return;
        }

        swipeToDeleteComponent.DrawerOpen = false;

        // Passes the negation of Selected: a click on a selected row passes false, and on an
        // unselected row true.
        Order.SetSurchargeSelection(Surcharge.Id, !Surcharge.Selected, false, true);
    }

    public async Task DeleteSurchargeAsync()
    {
        swipeToDeleteComponent.DrawerOpen = false;

        // Unlike the click toggle, this forces selection to true and passes true as the second
        // flag. ClearSelections afterwards leaves nothing selected once the function finishes.
        Order.SetSurchargeSelection(Surcharge.Id, true, true, true);
        await ButtonFunctionProcessor.ProcessAsync("Delete", null);
        Order.ClearSelections(true);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SwipeToDeleteComponent>(0);
        builder.AddAttribute(1, "OnDelete", EventCallback.Factory.Create(this, DeleteSurchargeAsync));
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(swipe =>
        {
            swipe.OpenComponent<MudBlazor.MudListItem<string>>(3);
            swipe.AddAttribute(4, "Ripple", false);
            swipe.AddAttribute(5, "Style", "height: 40px");
            // An empty class when unselected; SelectionsChanged triggers a re-render, so the class
            // tracks the order's state.
            swipe.AddAttribute(6, "Class", Surcharge.Selected ? "party-nav-selected" : "");
            swipe.AddAttribute(7, "Gutters", false);
            swipe.AddAttribute(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SurchargeClicked));
            swipe.AddAttribute(9, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudBlazor.MudStack>(10);
                item.AddAttribute(11, "Row", true);
                item.AddAttribute(12, "Justify", (MudBlazor.Justify?)MudBlazor.Justify.SpaceBetween);
                item.AddAttribute(13, "AlignItems", (MudBlazor.AlignItems?)MudBlazor.AlignItems.Center);
                item.AddAttribute(14, "Style", "height: 40px;");
                item.AddAttribute(15, "Class", "pl-2 pr-1 ma-0");
                item.AddAttribute(16, "ChildContent", (RenderFragment)(row =>
                {
                    row.OpenComponent<MudBlazor.MudElement>(17);
                    row.AddAttribute(18, "ChildContent", (RenderFragment)(name => name.AddContent(19, Surcharge.Name)));
                    row.CloseComponent();

                    row.OpenComponent<MudBlazor.MudSpacer>(21);
                    row.CloseComponent();

                    row.OpenComponent<MudBlazor.MudElement>(23);
                    row.AddAttribute(24, "Style", "padding: 0 4px;");
                    // Lower-case "c" is the same standard currency format as "C" and also follows
                    // the current culture.
                    row.AddAttribute(25, "ChildContent", (RenderFragment)(amount => amount.AddContent(26, Surcharge.Amount.ToString("c"))));
                    row.CloseComponent();

                    row.OpenComponent<MudBlazor.MudElement>(28);
                    row.AddAttribute(29, "ChildContent", (RenderFragment)(actions =>
                    {
                        actions.OpenComponent<SurchargeActionsComponent>(30);
                        actions.AddAttribute(31, "Surcharge", Surcharge);
                        actions.CloseComponent();
                    }));
                    row.CloseComponent();
                }));
                item.CloseComponent();
            }));
            swipe.CloseComponent();
        }));
        // Blazor requires a component's attributes to be added before any other frame, so the
        // reference capture comes after them and before CloseComponent.
        builder.AddComponentReferenceCapture(32, component => swipeToDeleteComponent = (SwipeToDeleteComponent)component);
        builder.CloseComponent();
    }
}
