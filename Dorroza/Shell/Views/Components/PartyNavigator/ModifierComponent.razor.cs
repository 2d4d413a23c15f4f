/*
 * Renders one modifier of an order item as a swipeable, clickable row and then recurses into that
 * modifier's own nested modifiers, one level deeper each time. Tapping the row toggles the
 * modifier's selection in the shared order. Swiping deletes it, and the quantity chip runs a
 * quantity update; both of these select the modifier, hand a named button function to the
 * processor, then clear the order's selections. Each row subscribes to the order's
 * SelectionsChanged event to re-render, and drops that subscription on every parameter change and
 * on dispose.
 */
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Settings.Layout.Controls.ButtonFunctions;
using Dorroza.Shell.Models;
using ComponentState = Dorroza.Shell.Models.ComponentState;
using Dorroza.Shell.Models.OrderViews;
using Dorroza.Shell.Views.Bases;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System;
using System.Threading.Tasks;

namespace Dorroza.Shell.Views.Components.PartyNavigator
{
    /// <summary>
    /// One instance exists per modifier at every nesting depth; the item's top-level modifiers
    /// start at Level 0.
    /// </summary>
    public class ModifierComponent : BaseOrderingComponent
    {
        /// <summary>
        /// Undoes the current SelectionsChanged subscription and is null while none is held. It
        /// closes over the order it subscribed to, so the handler is removed from that same order
        /// even after the Order property points elsewhere.
        /// </summary>
        private Action? detachSelectionsChanged;
        /// <summary>
        /// Filled by the component reference capture in BuildRenderTree, so it is only set once the
        /// row has rendered; the click and delete handlers close the drawer through it.
        /// </summary>
        private SwipeToDeleteComponent swipeToDeleteComponent;

        [Microsoft.AspNetCore.Components.Parameter]
        public OrderItemModifierView? Modifier { get; set; }

        [Microsoft.AspNetCore.Components.Parameter]
        public OrderItemView? Item { get; set; }

        /// <summary>
        /// Nesting depth of this modifier; each child row is given Level + 1, and the row's stack
        /// gets a margin-left of 40 times this value.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public int Level { get; set; } 

        /// <summary>
        /// Builds the list item's inline style: a 34-pixel height, a dashed top border in the
        /// theme's divider color and, only for a selected modifier, a background-color declaration
        /// with the theme's selected-item color appended after the border.
        /// </summary>
        public string GetStyle()
        {
            string style = "height: 34px; border-top: 1px dashed " + UIState.Theme.Divider + ";";
            
            if (Modifier.Selected)
            {
                return style + "background-color: " + UIState.Theme.ItemSelectedBackground + ";";
            }
            else
                return style;

        }

        /// <summary>
        /// The previous handler is detached before one is attached on each parameter set, so the
        /// row holds at most one subscription, which is released on dispose.
        /// </summary>
        protected override void OnParametersSet()
        {
            base.OnParametersSet();

            // Detaching first means repeated parameter sets never stack handlers, including sets
            // where Order changed to another instance or became null.
            detachSelectionsChanged?.Invoke();
            detachSelectionsChanged = null;

            if (Order != null)
            {
                // Copied to a local so that the detach lambda keeps this order instead of reading
                // the property again later.
                var order = Order;
                order.SelectionsChanged += OnSelectionsChanged;
                detachSelectionsChanged = () => order.SelectionsChanged -= OnSelectionsChanged;
            }
        }

        /// <summary>
        /// InvokeAsync runs StateHasChanged on the renderer's synchronization context, so the
        /// handler works from whichever thread raises the event.
        /// </summary>
        private void OnSelectionsChanged(object sender, EventArgs e)
        {
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// The subscription is removed before base disposal so that the order stops holding a
        /// handler for a disposed row.
        /// </summary>
        public override void Dispose()
        {
            detachSelectionsChanged?.Invoke();
            detachSelectionsChanged = null;
            base.Dispose();
        }

        /// <summary>
        /// Clicks are ignored on a closed order or while a quantity update has the row in the
        /// Processing state. Otherwise any open swipe drawer is closed and the selection flips to
        /// the opposite of Modifier.Selected.
        /// </summary>
        public void ModifierClicked()
        {
            if (Order.Closed)
                return;

            if (State == ComponentState.Processing)
            {
                return;
            }

            swipeToDeleteComponent.DrawerOpen = false;
            // The second flag is false only here; the delete and quantity paths pass true for all
            // three.
            Order.SetModifierSelection(Item.Id, Modifier.Id, !Modifier.Selected, false, true);
        }

        /// <summary>
        /// The row stays in the Processing state while this runs, so ModifierClicked ignores taps
        /// meanwhile. It selects the modifier, runs the "Quantity" button function with a quantity
        /// of 0, clears the order's selections and sets the state back to Rendered. It is reached
        /// only from the quantity chip.
        /// </summary>
        public async Task UpdateQuantityAsync()
        {
            State = ComponentState.Processing;
            Order.SetModifierSelection(Item.Id, Modifier.Id, true, true, true);
            await ButtonFunctionProcessor.ProcessAsync("Quantity", new QuantityParameters() { Quantity = 0 });
            Order.ClearSelections(true);
            State = ComponentState.Rendered;
        }

        /// <summary>
        /// Reached through the swipe container's OnDelete callback. It closes the drawer, selects
        /// this modifier, runs the "Delete" button function, then clears the order's selections.
        /// </summary>
        public async Task DeleteModifierAsync()
        {
            swipeToDeleteComponent.DrawerOpen = false;
            Order.SetModifierSelection(Item.Id, Modifier.Id, true, true, true);
            await ButtonFunctionProcessor.ProcessAsync("Delete", null);
            Order.ClearSelections(true);
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // The swipe container wraps the whole row; its height of 34 is the same figure
            // GetStyle and the stack use for the row.
            __builder.OpenComponent<SwipeToDeleteComponent>(0);
            __builder.AddAttribute(1, "OnDelete", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, DeleteModifierAsync)));
            __builder.AddAttribute(2, "Height", (object)34);
            __builder.AddAttribute(3, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                __builder2.OpenComponent<global::MudBlazor.MudListItem<string>>(4);
                __builder2.AddAttribute(5, "Ripple", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
                __builder2.AddAttribute(6, "Gutters", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
                // A click anywhere on the list item goes to ModifierClicked.
                __builder2.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(7, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(ModifierClicked))));
                __builder2.AddAttribute(8, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(GetStyle()));
                __builder2.AddAttribute(9, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<global::MudBlazor.MudStack>(10);
                    __builder3.AddAttribute(11, "Row", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                    __builder3.AddAttribute(12, "Justify", (object)global::MudBlazor.Justify.SpaceBetween);
                    __builder3.AddAttribute(13, "AlignItems", (object)global::MudBlazor.AlignItems.Center);
                    // Example: at Level 2 the style text becomes "height: 34px; margin-left: 80;".
                    __builder3.AddAttribute(14, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>($"height: 34px; margin-left: {40 * Level};"));
                    __builder3.AddAttribute(15, "Class", "pl-1 pr-1 ma-0");
                    __builder3.AddAttribute(16, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                    {
                        // A quantity of 1 shows no chip. A quantity of 3 shows a chip reading 3,
                        // and clicking that chip starts a quantity update.
                        if (Modifier.Quantity > 1)
                        {
                            __builder4.OpenComponent<global::MudBlazor.MudChip<string>>(17);
                            __builder4.AddAttribute(18, "Color", (object)global::MudBlazor.Color.Default);
                            __builder4.AddAttribute(19, "Variant", (object)global::MudBlazor.Variant.Outlined);
                            __builder4.AddAttribute(20, "Size", (object)global::MudBlazor.Size.Small);
                            __builder4.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(21, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async (e) =>
                            {
                                await UpdateQuantityAsync();
                            })));
                            __builder4.AddAttribute(22, "Style", "padding: 0px 6px; margin-left: 0;");
                            __builder4.AddAttribute(23, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                            {
                                __builder5.AddContent(24, Modifier.Quantity);
                            }));
                            __builder4.CloseComponent();
                        }
                        __builder4.OpenComponent<global::MudBlazor.MudElement>(25);
                        __builder4.AddAttribute(26, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                        {
                            // The code-name chip is added only when ModifierCodeName is neither
                            // null nor empty.
                            if (!string.IsNullOrEmpty(Modifier.ModifierCodeName))
                            {
                                __builder5.OpenComponent<global::MudBlazor.MudChip<string>>(27);
                                __builder5.AddAttribute(28, "Size", (object)global::MudBlazor.Size.Small);
                                __builder5.AddAttribute(29, "Variant", (object)global::MudBlazor.Variant.Filled);
                                __builder5.AddAttribute(30, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) =>
                                {
                                    __builder6.AddContent(31, Modifier.ModifierCodeName);
                                }));
                                __builder5.CloseComponent();
                            }
                            __builder5.OpenElement(32, "small");
                            __builder5.AddContent(33, Modifier.Description);
                            __builder5.CloseElement();
                        }));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(34, "\n            ");
                        __builder4.OpenComponent<global::MudBlazor.MudSpacer>(35);
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(36, "\n            ");
                        __builder4.OpenComponent<global::MudBlazor.MudElement>(37);
                        __builder4.AddAttribute(38, "Style", "padding: 0 4px;");
                        __builder4.AddAttribute(39, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                        {
                            // Zero or negative prices are not shown. A positive price uses the
                            // current culture's currency format, so 1.5 appears as $1.50 under
                            // en-US.
                            if (Modifier.Price > 0)
                            {
                                __builder5.OpenElement(40, "small");
                                __builder5.AddContent(41, Modifier.Price.ToString("c"));
                                __builder5.CloseElement();
                            }
                        }));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(42, "  \n            ");
                        __builder4.OpenComponent<global::MudBlazor.MudElement>(43);
                        __builder4.AddAttribute(44, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                        {
                            // Each row gets its own action menu, bound to the same modifier and
                            // item.
                            __builder5.OpenComponent<ModifierActionsComponent>(45);
                            __builder5.AddAttribute(46, "Modifier", (object)Modifier);
                            __builder5.AddAttribute(47, "Item", (object)Item);
                            __builder5.CloseComponent();
                        }));
                        __builder4.CloseComponent();
                    }));
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
            }));
            // Stores the swipe container instance once it exists so the handlers can close its
            // drawer; the field is refreshed if the instance is replaced.
            __builder.AddComponentReferenceCapture(48, (__value) =>
            {
                swipeToDeleteComponent = (Dorroza.Shell.Views.Components.SwipeToDeleteComponent)__value;
            });
            __builder.CloseComponent();
            // Nested modifiers render below the row in their own list, 20px further right and
            // read-only while the order is closed. Each child is a ModifierComponent one level
            // deeper, so the recursion ends at modifiers whose Modifiers collection is empty.
            if (Modifier.Modifiers.Count > 0)
            {
                __builder.OpenElement(49, "div");
                __builder.AddAttribute(50, "style", "margin-left: 20px;");
                __builder.OpenComponent<global::MudBlazor.MudList<string>>(51);
                __builder.AddAttribute(52, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(Order.Closed));
                __builder.AddAttribute(53, "Dense", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                __builder.AddAttribute(54, "Gutters", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
                __builder.AddAttribute(55, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
                {
                    foreach (var modifier in Modifier.Modifiers)
                    {
                        __builder2.OpenComponent<ModifierComponent>(56);
                        __builder2.AddAttribute(57, "Item", (object)Item);
                        __builder2.AddAttribute(58, "Modifier", (object)modifier);
                        __builder2.AddAttribute(59, "Level", (object)(Level + 1));
                        __builder2.CloseComponent();
                    }
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
            }
        }
    }
}
