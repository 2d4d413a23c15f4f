/*
 * Renders, for an open order, a small menu floated to the right whose popup shows the order's
 * name, a subtotal, tax and total table, and two action entries. The render method checks Order
 * first and draws nothing when it is null or closed. Otherwise it builds a MudMenu whose trigger
 * is an icon button and whose popup holds a toolbar above a three-item grid. Text comes from Order
 * and Resources.PartyNavigator and toolbar colours from UIState.Theme, so all three must be
 * readable whenever an open order is shown.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Dorroza.Shell.Views.Bases;

namespace Dorroza.Shell.Views.Components.PartyNavigator
{
    /// <summary>
    /// Keeps no fields of its own; every render rebuilds the whole menu from the current Order, so
    /// changes to the order appear only after the component re-renders.
    /// </summary>
    public class TotalsActionsComponent : BaseOrderingComponent
    {
        /// <summary>
        /// Blazor calls this on each render. The integer passed to every builder call marks a fixed
        /// position in this method, which the diff uses to match old and new frames. When editing,
        /// keep each call site's number constant and the numbers increasing in source order, and
        /// keep every Open call paired with its Close call.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // A null Order takes this empty branch, so nothing is rendered and no member of Order
            // is read further down.
            if(Order == null)
            {
            }
            else if(Order.Closed)
            {
                // A closed order also renders nothing. The return happens before any element is
                // opened, so no Open/Close pair is left unbalanced.
                return;
            }
            else
            {
                // The wrapper div floats the menu trigger to the right edge of its container, with
                // a small gap from that edge.
                __builder.OpenElement(0, "div");
                    __builder.AddAttribute(1, "style", "float: right; margin-right: 6px;");
                    // AnchorOrigin TopRight with TransformOrigin TopLeft places the popup's
                    // top-left corner at the trigger's top-right corner, so the popup opens beside
                    // the button rather than over it.
                    __builder.OpenComponent<MudBlazor.MudMenu>(2);
                    __builder.AddAttribute(3, "AnchorOrigin", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Origin>(MudBlazor.Origin.TopRight));
                    __builder.AddAttribute(4, "TransformOrigin", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Origin>(MudBlazor.Origin.TopLeft));
                    __builder.AddAttribute(5, "Size", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Size>(MudBlazor.Size.Small));
                    // Ripple and drop shadow are both turned off, so the trigger and popup keep a
                    // flat look.
                    __builder.AddAttribute(6, "Ripple", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
                    __builder.AddAttribute(7, "DropShadow", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
                    // ActivatorContent is the fragment MudMenu draws as its clickable trigger.
                    // Here it is a small icon button whose Icon is an inline SVG path string.
                    __builder.AddAttribute(8, "ActivatorContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                        __builder2.OpenComponent<MudBlazor.MudIconButton>(9);
                        __builder2.AddAttribute(10, "Icon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 10c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm12 0c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm-6 0c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2z\"/>"));
                        __builder2.AddAttribute(11, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Inherit));
                        __builder2.AddAttribute(12, "Size", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Size>(MudBlazor.Size.Small));
                        __builder2.AddAttribute(13, "Style", "margin-right: 6px;");
                        __builder2.CloseComponent();
                    }));
                    // ChildContent is what the menu shows once opened. The lambda runs when
                    // MudMenu renders it, so Order and UIState are read at that moment rather than
                    // when the lambda is created.
                    __builder.AddAttribute(14, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                        __builder2.OpenComponent<MudBlazor.MudToolBar>(15);
                        __builder2.AddAttribute(16, "Dense", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                        __builder2.AddAttribute(17, "Class", "py-1 px-3");
                        // The toolbar colours are read from UIState.Theme each time this fragment
                        // runs, so a theme change shows after the next render. The toolbar's width
                        // is fixed at 450px.
                        __builder2.AddAttribute(18, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((string)($"background-color: {UIState.Theme.AppbarBackground}; color: {UIState.Theme.AppbarText}; width: 450px;")));
                        __builder2.AddAttribute(19, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                            __builder3.OpenComponent<MudBlazor.MudElement>(20);
                            __builder3.AddAttribute(21, "HtmlTag", "h4");
                            __builder3.AddAttribute(22, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                // AddContent inserts Order.Name as text, so any markup characters
                                // in the name are shown literally instead of being parsed.
                                __builder4.AddContent(23, Order.Name);
                            }));
                            __builder3.CloseComponent();
                            // These whitespace markup entries keep the spacing between the
                            // toolbar's inline children.
                            __builder3.AddMarkupContent(24, "\n                ");
                            // MudSpacer takes up the free width, which pushes the following icon
                            // button to the far end of the toolbar.
                            __builder3.OpenComponent<MudBlazor.MudSpacer>(25);
                            __builder3.CloseComponent();
                            __builder3.AddMarkupContent(26, "\n                ");
                            __builder3.OpenComponent<MudBlazor.MudIconButton>(27);
                            __builder3.AddAttribute(28, "Icon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>"));
                            __builder3.AddAttribute(29, "Size", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Size>(MudBlazor.Size.Small));
                            __builder3.AddAttribute(30, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Inherit));
                            __builder3.CloseComponent();
                        }));
                        __builder2.CloseComponent();
                        __builder2.AddMarkupContent(31, "\n            ");
                        // Spacing 0 makes the grid place its three items with no gutters between
                        // them: the totals, a vertical divider, and the actions column.
                        __builder2.OpenComponent<MudBlazor.MudGrid>(32);
                        __builder2.AddAttribute(33, "Spacing", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(0));
                        __builder2.AddAttribute(34, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                            __builder3.OpenComponent<MudBlazor.MudItem>(35);
                            __builder3.AddAttribute(36, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                // A fixed 200px width keeps the totals column from resizing as the
                                // formatted amounts get longer or shorter.
                                __builder4.OpenElement(37, "div");
                                    __builder4.AddAttribute(38, "style", "width: 200px;");
                                    __builder4.OpenComponent<MudBlazor.MudElement>(39);
                                    __builder4.AddAttribute(40, "HtmlTag", "div");
                                    __builder4.AddAttribute(41, "Style", "text-align: right;");
                                    __builder4.AddAttribute(42, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                        // Each of the three rows pairs a localized label ending in
                                        // a colon with a right-aligned amount. The padding on the
                                        // value cell keeps the amount apart from its label.
                                        __builder5.OpenElement(43, "table");
                                            __builder5.AddAttribute(44, "class", "mx-4 my-2");
                                            __builder5.OpenElement(45, "tr");
                                                __builder5.OpenElement(46, "td");
                                                    __builder5.AddAttribute(47, "align", "right");
                                                    __builder5.AddContent(48, Resources.PartyNavigator.Subtotal);
                                                    __builder5.AddContent(49, ":");
                                                __builder5.CloseElement();
                                                __builder5.AddMarkupContent(50, "\n                                        ");
                                                __builder5.OpenElement(51, "td");
                                                    __builder5.AddAttribute(52, "align", "right");
                                                    __builder5.AddAttribute(53, "style", "padding-left: 10px;");
                                                    // The "C" format uses the current culture's currency
                                                    // rules. For example, a subtotal of 1234.5 shows as
                                                    // "$1,234.50" under en-US and as "1 234,50 €" under
                                                    // fr-FR.
                                                    __builder5.AddContent(54, Order.Subtotal.ToString("C"));
                                                __builder5.CloseElement();
                                            __builder5.CloseElement();
                                            __builder5.AddMarkupContent(55, "\n                                    ");
                                            __builder5.OpenElement(56, "tr");
                                                __builder5.OpenElement(57, "td");
                                                    __builder5.AddAttribute(58, "align", "right");
                                                    __builder5.AddContent(59, Resources.PartyNavigator.Tax);
                                                    __builder5.AddContent(60, ":");
                                                __builder5.CloseElement();
                                                __builder5.AddMarkupContent(61, "\n                                        ");
                                                __builder5.OpenElement(62, "td");
                                                    __builder5.AddAttribute(63, "align", "right");
                                                    __builder5.AddAttribute(64, "style", "padding-left: 10px;");
                                                    // Tax is shown exactly as Order supplies it; this
                                                    // component does no tax calculation of its own.
                                                    __builder5.AddContent(65, Order.Tax.ToString("C"));
                                                __builder5.CloseElement();
                                            __builder5.CloseElement();
                                            __builder5.AddMarkupContent(66, "\n                                    ");
                                            __builder5.OpenElement(67, "tr");
                                                __builder5.OpenElement(68, "td");
                                                    __builder5.AddAttribute(69, "align", "right");
                                                    __builder5.AddContent(70, Resources.PartyNavigator.Total);
                                                    __builder5.AddContent(71, ":");
                                                __builder5.CloseElement();
                                                __builder5.AddMarkupContent(72, "\n                                        ");
                                                __builder5.OpenElement(73, "td");
                                                    __builder5.AddAttribute(74, "align", "right");
                                                    __builder5.AddAttribute(75, "style", "padding-left: 10px;");
                                                    // Total is also read straight from Order rather than
                                                    // summed from the two rows above it, so the three
                                                    // figures match only if Order keeps them consistent.
                                                    __builder5.AddContent(76, Order.Total.ToString("C"));
                                                __builder5.CloseElement();
                                            __builder5.CloseElement();
                                        __builder5.CloseElement();
                                    }));
                                    __builder4.CloseComponent();
                                __builder4.CloseElement();
                            }));
                            __builder3.CloseComponent();
                            __builder3.AddMarkupContent(77, "\n                    ");
                            __builder3.OpenComponent<MudBlazor.MudItem>(78);
                            __builder3.AddAttribute(79, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                __builder4.OpenComponent<MudBlazor.MudDivider>(80);
                                // Vertical is set to true, so the divider draws as a line between
                                // the totals column and the actions column rather than across
                                // them.
                                __builder4.AddAttribute(81, "Vertical", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                                __builder4.CloseComponent();
                            }));
                            __builder3.CloseComponent();
                            __builder3.AddMarkupContent(82, "\n                    ");
                            __builder3.OpenComponent<MudBlazor.MudItem>(83);
                            __builder3.AddAttribute(84, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                __builder4.OpenElement(85, "div");
                                    // The actions column is given a fixed width of 250px.
                                    __builder4.AddAttribute(86, "style", "width: 250px;");
                                    __builder4.OpenComponent<MudBlazor.MudMenuItem>(87);
                                    // Both action entries are rendered with Disabled set to true,
                                    // so they appear in the menu but cannot be selected.
                                    __builder4.AddAttribute(88, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                                    __builder4.AddAttribute(89, "Icon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Icons.TaxExempt));
                                    __builder4.AddAttribute(90, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                        __builder5.AddContent(91, Resources.PartyNavigator.TaxExempt);
                                    }));
                                    __builder4.CloseComponent();
                                    __builder4.AddMarkupContent(92, "\n                            ");
                                    // This plain divider separates the tax-exempt entry from the
                                    // refund entry.
                                    __builder4.OpenComponent<MudBlazor.MudDivider>(93);
                                    __builder4.CloseComponent();
                                    __builder4.AddMarkupContent(94, "\n                            ");
                                    __builder4.OpenComponent<MudBlazor.MudMenuItem>(95);
                                    __builder4.AddAttribute(96, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                                    __builder4.AddAttribute(97, "Icon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Icons.Refund));
                                    __builder4.AddAttribute(98, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                        __builder5.AddContent(99, Resources.PartyNavigator.Refund);
                                    }));
                                    __builder4.CloseComponent();
                                __builder4.CloseElement();
                            }));
                            __builder3.CloseComponent();
                        }));
                        __builder2.CloseComponent();
                    }));
                    // Closing calls mirror the opening order: the MudMenu component is closed
                    // before the wrapper div that contains it.
                    __builder.CloseComponent();
                __builder.CloseElement();
            }

        }
    }
}
