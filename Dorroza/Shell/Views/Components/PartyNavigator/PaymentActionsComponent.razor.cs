/*
 * Renders the overflow menu shown beside a payment row. An icon button opens a MudMenu whose
 * header shows the payment's name and its amount in currency format. Below the header come an
 * adjust-payment item and an add-tip item, both rendered disabled, and a delete item. The render
 * tree is built by hand with RenderTreeBuilder, so each nested RenderFragment lambda reads Payment
 * and the theme colours at render time. Deleting first sets the payment's selection on Order and
 * then runs the "Delete" button function through ButtonFunctionProcessor. Nothing is rendered
 * while the order is closed or no payment is bound.
 */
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
public class PaymentActionsComponent : BaseOrderingComponent
{
    /// <summary>
    /// SVG path markup passed as the Icon of the menu's activator button.
    /// </summary>
    private const string MoreIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 10c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm12 0c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm-6 0c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2z\"/>";
    /// <summary>
    /// SVG path markup used as the Icon of the close button in the menu header.
    /// </summary>
    private const string CloseIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";

    /// <summary>
    /// Supplies the name and amount for the header and the Id for deletion; while it is null,
    /// BuildRenderTree emits nothing.
    /// </summary>
    [Parameter] public OrderPaymentView Payment { get; set; }

    public async Task DeletePaymentAsync()
    {
        // The selection is set on the order before the "Delete" function is processed, so the
        // order of these two calls matters; unlike PaymentComponent's delete, selections are not
        // cleared afterwards.
        Order.SetPaymentSelection(Payment.Id, true, true, true);
        await ButtonFunctionProcessor.ProcessAsync("Delete", null);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // On a closed order the menu is omitted entirely, and the null check keeps the header
        // lambdas from dereferencing a missing payment.
        if (Order.Closed || Payment == null) return;

        // Sequence numbers 0 to 54 are fixed constants that Blazor's diff uses to match frames
        // between renders, so a new element needs its own unused number rather than a renumbering
        // of the existing ones.
        builder.OpenComponent<MudMenu>(0);
        // With these origins the menu's top-left corner is attached to the activator's top-right
        // corner.
        builder.AddAttribute(1, "AnchorOrigin", MudBlazor.Origin.TopRight);
        builder.AddAttribute(2, "TransformOrigin", MudBlazor.Origin.TopLeft);
        builder.AddAttribute(3, "Size", MudBlazor.Size.Small);
        builder.AddAttribute(4, "Ripple", false);
        builder.AddAttribute(5, "DropShadow", false);
        // ActivatorContent replaces MudMenu's default button with this small icon button, and
        // clicking it opens the menu.
        builder.AddAttribute(6, "ActivatorContent", (RenderFragment)(activator =>
        {
            activator.OpenComponent<MudIconButton>(7);
            activator.AddAttribute(8, "Icon", MoreIcon);
            activator.AddAttribute(9, "Color", MudBlazor.Color.Inherit);
            activator.AddAttribute(10, "Size", MudBlazor.Size.Small);
            activator.CloseComponent();
        }));
        builder.AddAttribute(11, "ChildContent", (RenderFragment)(menu =>
        {
            menu.OpenComponent<MudToolBar>(12);
            menu.AddAttribute(13, "Dense", true);
            menu.AddAttribute(14, "Class", "py-1 px-3");
            // The header takes the current theme's app bar colours, read on each render, and is
            // fixed at 250px wide.
            menu.AddAttribute(15, "Style", $"background-color: {UIState.Theme.AppbarBackground}; color: {UIState.Theme.AppbarText}; width: 250px;");
            menu.AddAttribute(16, "ChildContent", (RenderFragment)(toolbar =>
            {
                toolbar.OpenComponent<MudElement>(17);
                toolbar.AddAttribute(18, "HtmlTag", "h4");
                toolbar.AddAttribute(19, "ChildContent", (RenderFragment)(heading =>
                {
                    heading.AddContent(20, Payment.Name);
                    // The whitespace markup mirrors the template's layout, and the
                    // non-breaking-space span keeps the name and the amount visibly apart.
                    heading.AddMarkupContent(21, "\n                    ");
                    heading.AddMarkupContent(22, "<span>&nbsp;</span>\n                    ");
                    // "C" formats with the current culture's currency settings; for example, 12.5
                    // becomes "$12.50" under en-US.
                    heading.AddContent(23, Payment.Amount.ToString("C"));
                }));
                toolbar.CloseComponent();
                toolbar.AddMarkupContent(24, "\n                ");
                toolbar.OpenComponent<MudSpacer>(25);
                toolbar.CloseComponent();
                toolbar.AddMarkupContent(26, "\n                ");
                toolbar.OpenComponent<MudIconButton>(27);
                toolbar.AddAttribute(28, "Icon", CloseIcon);
                toolbar.AddAttribute(29, "Size", MudBlazor.Size.Small);
                toolbar.AddAttribute(30, "Color", MudBlazor.Color.Inherit);
                toolbar.CloseComponent();
            }));
            menu.CloseComponent();
            menu.AddMarkupContent(31, "\n\n            ");
            menu.OpenComponent<MudDivider>(32);
            menu.CloseComponent();
            menu.AddMarkupContent(33, "\n            ");
            menu.OpenComponent<MudMenuItem>(34);
            menu.AddAttribute(35, "Disabled", true);
            menu.AddAttribute(36, "Icon", Icons.AdjustPayment);
            menu.AddAttribute(37, "ChildContent", (RenderFragment)(item =>
            {
                item.AddContent(38, Dorroza.Shell.Resources.PartyNavigator.AdjustPayment);
            }));
            menu.CloseComponent();
            menu.AddMarkupContent(39, "\n            ");
            menu.OpenComponent<MudDivider>(40);
            menu.CloseComponent();
            menu.AddMarkupContent(41, "\n            ");
            menu.OpenComponent<MudMenuItem>(42);
            menu.AddAttribute(43, "Disabled", true);
            menu.AddAttribute(44, "Icon", Icons.AddTip);
            menu.AddAttribute(45, "ChildContent", (RenderFragment)(item =>
            {
                item.AddContent(46, Dorroza.Shell.Resources.PartyNavigator.AddTip);
            }));
            menu.CloseComponent();
            menu.AddMarkupContent(47, "\n            ");
            menu.OpenComponent<MudDivider>(48);
            menu.CloseComponent();
            menu.AddMarkupContent(49, "\n            ");
            menu.OpenComponent<MudMenuItem>(50);
            menu.AddAttribute(51, "Icon", Icons.Delete);
            // Because the callback's receiver is this component, the component re-renders after
            // DeletePaymentAsync's task completes.
            menu.AddAttribute(52, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DeletePaymentAsync));
            menu.AddAttribute(53, "ChildContent", (RenderFragment)(item =>
            {
                item.AddContent(54, Dorroza.Shell.Resources.PartyNavigator.Delete);
            }));
            menu.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
