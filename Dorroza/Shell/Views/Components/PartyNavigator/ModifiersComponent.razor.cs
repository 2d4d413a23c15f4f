/*
 * Renders the modifiers under one order item in one of two forms, and renders nothing when the
 * item has none. A voided or already sent item shows each modifier as a disabled outlined chip
 * with an optional quantity, the description and an optional price. Any other item gets
 * interactive ModifierComponent rows starting at level 0, inside a dense list that becomes
 * read-only when the order closes. ModifyAsync selects the whole item and runs the "Modify" button
 * function.
 */
using Dorroza.Shell.Models;
using Dorroza.Shell.Models.OrderViews;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Views.Bases;
using Dorroza.Shell.Views.Components.PartyNavigator;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System;
using System.Threading.Tasks;

namespace Dorroza.Shell.Views.Components.PartyNavigator
{
    public class ModifiersComponent : BaseOrderingComponent
    {
        [Microsoft.AspNetCore.Components.Parameter]
        public OrderItemView? Item { get; set; }

        /// <summary>
        /// Does nothing on a closed order. Otherwise it selects the item through the order, runs
        /// the "Modify" button function with null parameters and clears the order's selections once
        /// that completes.
        /// </summary>
        public async Task ModifyAsync()
        {
            if (Order.Closed)
                return;

            Order.SetItemSelection(Item.Id, true, true, true);
            await ButtonFunctionProcessor.ProcessAsync("Modify", null);
            Order.ClearSelections(true);
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            if (Item.Modifiers.Count > 0)
            {
                // Voided or sent items get display-only chips, so none of the row component's
                // selection, swipe or delete handlers are attached to them.
                if (Item.Voided || Item.IsSent)
                {
                    __builder.OpenElement(0, "div");
                    __builder.AddAttribute(1, "style", "margin: 0 0 0 8px;");
                    foreach (var modifier in Item.Modifiers)
                    {
                        __builder.OpenComponent<global::MudBlazor.MudChip<string>>(2);
                        __builder.AddAttribute(3, "Variant", (object)global::MudBlazor.Variant.Outlined);
                        __builder.AddAttribute(4, "Size", (object)global::MudBlazor.Size.Small);
                        __builder.AddAttribute(5, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                        __builder.AddAttribute(6, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
                        {
                            // Example: quantity 2, description Cheese and price 0.50 render as (2)
                            // Cheese $0.50 under en-US, with non-breaking spaces between the
                            // parts. A quantity of 1 or a price of 0 leaves that part out.
                            if (modifier.Quantity > 1)
                            {
                                __builder2.OpenElement(7, "span");
                                __builder2.AddContent(8, "(");
                                __builder2.AddContent(9, modifier.Quantity);
                                __builder2.AddContent(10, ")\u00A0");
                                __builder2.CloseElement();
                            }
                            __builder2.AddContent(11, modifier.Description);
                            if (modifier.Price > 0.00m)
                            {
                                __builder2.OpenElement(12, "span");
                                __builder2.AddContent(13, "\u00A0");
                                __builder2.AddContent(14, modifier.Price.ToString("C"));
                                __builder2.CloseElement();
                            }
                        }));
                        __builder.CloseComponent();
                    }
                    __builder.CloseElement();
                }
                else
                {                    
                    // Editable items get one ModifierComponent per top-level modifier, each
                    // starting at level 0, inside a list set 40px from the left.
                    __builder.OpenElement(15, "div");
                    __builder.AddAttribute(16, "style", "margin-left: 40px;");
                    __builder.OpenComponent<global::MudBlazor.MudList<string>>(17);
                    __builder.AddAttribute(18, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(Order.Closed));
                    __builder.AddAttribute(19, "Dense", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                    __builder.AddAttribute(20, "Gutters", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
                    __builder.AddAttribute(21, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
                    {
                        foreach (var modifier in Item.Modifiers)
                        {
                            __builder2.OpenComponent<ModifierComponent>(22);
                            __builder2.AddAttribute(23, "Item", (object)Item);
                            __builder2.AddAttribute(24, "Modifier", (object)modifier);
                            __builder2.AddAttribute(25, "Level", (object)(0));
                            __builder2.CloseComponent();
                        }
                    }));
                    __builder.CloseComponent();
                    __builder.CloseElement();           
                    // Clears floats after the list so that the content which follows starts below
                    // it.
                    __builder.AddMarkupContent(26, "<div style=\"clear: both;\"></div>");
                }
            }
        }
    }
}
