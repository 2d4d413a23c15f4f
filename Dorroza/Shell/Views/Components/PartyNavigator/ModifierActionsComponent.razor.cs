/*
 * Renders a small pop-up menu of actions for one modifier row and carries out its delete action.
 * Nothing is rendered while the order is closed or while no modifier is bound. The open menu shows
 * a header with the modifier's description, a divider and a Delete entry. Choosing Delete marks
 * the modifier as selected in the order and only then hands the "Delete" button function to the
 * shared processor, so that selection is in place when the function runs.
 */
using Dorroza.Shell.Models;
using Dorroza.Shell.Models.OrderViews;
using Dorroza.Shell.Views.Bases;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Threading.Tasks;

namespace Dorroza.Shell.Views.Components.PartyNavigator
{
    /// <summary>
    /// Order, UIState and ButtonFunctionProcessor are not declared here and come through
    /// BaseOrderingComponent; Modifier and Item are the only inputs of its own.
    /// </summary>
    public class ModifierActionsComponent : BaseOrderingComponent
    {
        /// <summary>
        /// The modifier whose actions are offered; when it is null the whole menu is left out.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public OrderItemModifierView? Modifier { get; set; }

        /// <summary>
        /// The order item that owns the modifier; only its Id is read, together with the modifier's
        /// Id, to address the modifier in the order.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public OrderItemView? Item { get; set; }
        /// <summary>
        /// Sets the modifier's selection to true, with the same three true flags the row component
        /// passes for delete, then runs the "Delete" button function with null parameters. Unlike
        /// the row's own delete path, it does not clear the order's selections afterwards.
        /// </summary>
        public async Task DeleteModifierAsync()
        {
            Order.SetModifierSelection(Item.Id, Modifier.Id, true, true, true);
            await ButtonFunctionProcessor.ProcessAsync("Delete", null);
        }

        /// <summary>
        /// Sequence numbers are fixed per call site because Blazor's diffing pairs render frames
        /// across renders by these numbers, so each position must keep its number.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Both conditions are checked on every render, so the menu disappears once the order
            // closes, and the null check guards the reads of Modifier below.
            if (!Order.Closed && Modifier != null)
            {
                // The menu is anchored at the activator's top right and opens from its own top
                // left, with ripple and drop shadow turned off.
                __builder.OpenComponent<global::MudBlazor.MudMenu>(0);
                __builder.AddAttribute(1, "AnchorOrigin", (object)global::MudBlazor.Origin.TopRight);
                __builder.AddAttribute(2, "TransformOrigin", (object)global::MudBlazor.Origin.TopLeft);
                __builder.AddAttribute(3, "Size", (object)global::MudBlazor.Size.Small);
                __builder.AddAttribute(4, "Ripple", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
                __builder.AddAttribute(5, "DropShadow", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
                // The activator is a small icon button that inherits its color from the
                // surrounding row.
                __builder.AddAttribute(6, "ActivatorContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
                {
                    __builder2.OpenComponent<global::MudBlazor.MudIconButton>(7);
                    __builder2.AddAttribute(8, "Icon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 10c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm12 0c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm-6 0c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2z\"/>"));
                    __builder2.AddAttribute(9, "Color", (object)global::MudBlazor.Color.Inherit);
                    __builder2.AddAttribute(10, "Size", (object)global::MudBlazor.Size.Small);
                    __builder2.CloseComponent();
                }));
                __builder.AddAttribute(11, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
                {
                    __builder2.OpenComponent<global::MudBlazor.MudToolBar>(12);
                    __builder2.AddAttribute(13, "Dense", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                    __builder2.AddAttribute(14, "Class", "py-1 px-3");
                    // Header colors come from the current theme's app-bar settings and are read
                    // each time the menu content renders; the width is fixed at 250 pixels.
                    __builder2.AddAttribute(15, "Style", (object)$"background-color: {UIState.Theme.AppbarBackground}; color: {UIState.Theme.AppbarText}; width: 250px;");
                    __builder2.AddAttribute(16, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                    {
                        __builder3.OpenComponent<global::MudBlazor.MudElement>(17);
                        __builder3.AddAttribute(18, "HtmlTag", "h4");
                        __builder3.AddAttribute(19, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                        {
                            __builder4.AddContent(20, Modifier.Description);
                        }));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(21, "\n                ");
                        __builder3.OpenComponent<global::MudBlazor.MudSpacer>(22);
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(23, "\n                ");
                        __builder3.OpenComponent<global::MudBlazor.MudIconButton>(24);
                        __builder3.AddAttribute(25, "Icon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>"));
                        __builder3.AddAttribute(26, "Size", (object)global::MudBlazor.Size.Small);
                        __builder3.AddAttribute(27, "Color", (object)global::MudBlazor.Color.Inherit);
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(28, "\n            ");
                    __builder2.OpenComponent<global::MudBlazor.MudDivider>(29);
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(30, "\n            ");
                    // The only entry with a handler: the EventCallback is bound to this component,
                    // so Blazor awaits DeleteModifierAsync and then re-renders this component.
                    __builder2.OpenComponent<global::MudBlazor.MudMenuItem>(31);
                    __builder2.AddAttribute(32, "Icon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Dorroza.Shell.Views.Icons.Delete));
                    __builder2.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(33, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, DeleteModifierAsync)));
                    __builder2.AddAttribute(34, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                    {
                        __builder3.AddContent(35, Dorroza.Shell.Resources.PartyNavigator.Delete);
                    }));
                    __builder2.CloseComponent();
                }));
                __builder.CloseComponent();
            }
            
        }
    }
}
