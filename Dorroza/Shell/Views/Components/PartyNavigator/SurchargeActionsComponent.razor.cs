/*
 * Renders the actions menu for one surcharge. An icon button opens a popup whose header shows the
 * surcharge name and its amount in the current culture's currency format. Below that come a
 * disabled adjust item and an enabled delete item, each after a divider. Nothing renders when the
 * order is closed or no surcharge is given. Choosing delete marks this surcharge selected on the
 * order and only then runs the "Delete" button function.
 */
using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Shell.Models.OrderViews;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Views.Bases;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using PartyNavigatorResources = Dorroza.Shell.Resources.PartyNavigator;

namespace Dorroza.Shell.Views.Components.PartyNavigator;

public class SurchargeActionsComponent : BaseOrderingComponent
{
    private const string MoreIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 10c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm12 0c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm-6 0c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2z\"/>";
    private const string CloseIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";

    /// <summary>
    /// Supplied by the parent row; null suppresses the whole menu, and DeleteSurchargeAsync reads
    /// its Id.
    /// </summary>
    [Parameter]
    public OrderSurchargeView Surcharge { get; set; }

    /// <summary>
    /// The selection is set before the await. ProcessAsync receives only the name "Delete" and
    /// null, so within this method the order's selection state is the only place that records which
    /// surcharge is meant.
    /// </summary>
    public async Task DeleteSurchargeAsync()
    {
        Order.SetSurchargeSelection(Surcharge.Id, true, true, true);
        await ButtonFunctionProcessor.ProcessAsync("Delete", null);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Checked before any frame is built, so a closed order gets an empty tree and no reachable
        // delete action.
        if (Order.Closed || Surcharge is null)
        {
            return;
        }

        builder.OpenComponent<MudBlazor.MudMenu>(0);
        builder.AddAttribute(1, "AnchorOrigin", MudBlazor.Origin.TopRight);
        builder.AddAttribute(2, "TransformOrigin", MudBlazor.Origin.TopLeft);
        builder.AddAttribute(3, "Size", MudBlazor.Size.Small);
        builder.AddAttribute(4, "Ripple", false);
        builder.AddAttribute(5, "DropShadow", false);
        builder.AddAttribute(6, "ActivatorContent", (RenderFragment)(activator =>
        {
            activator.OpenComponent<MudBlazor.MudIconButton>(7);
            activator.AddAttribute(8, "Icon", MoreIcon);
            activator.AddAttribute(9, "Color", MudBlazor.Color.Inherit);
            activator.AddAttribute(10, "Size", MudBlazor.Size.Small);
            activator.CloseComponent();
        }));
        builder.AddAttribute(11, "ChildContent", (RenderFragment)(menu =>
        {
            menu.OpenComponent<MudBlazor.MudToolBar>(12);
            menu.AddAttribute(13, "Dense", true);
            menu.AddAttribute(14, "Class", "py-1 px-3");
            menu.AddAttribute(15, "Style", $"background-color: {UIState.Theme.AppbarBackground}; color: {UIState.Theme.AppbarText}; width: 250px;");
            menu.AddAttribute(16, "ChildContent", (RenderFragment)(toolbar =>
            {
                toolbar.OpenComponent<MudBlazor.MudElement>(17);
                toolbar.AddAttribute(18, "HtmlTag", "h4");
                toolbar.AddAttribute(19, "ChildContent", (RenderFragment)(title =>
                {
                    title.AddContent(20, Surcharge.Name);
                    // The space is added as markup so the entity renders as a space; AddContent
                    // would HTML-encode it and show the text itself.
                    title.AddMarkupContent(22, "<span>&nbsp;</span>");
                    // The "C" format follows the current culture: an amount of 2.5 under en-US
                    // renders as $2.50.
                    title.AddContent(23, Surcharge.Amount.ToString("C"));
                }));
                toolbar.CloseComponent();

                toolbar.OpenComponent<MudBlazor.MudSpacer>(25);
                toolbar.CloseComponent();

                toolbar.OpenComponent<MudBlazor.MudIconButton>(27);
                toolbar.AddAttribute(28, "Icon", CloseIcon);
                toolbar.AddAttribute(29, "Size", MudBlazor.Size.Small);
                toolbar.AddAttribute(30, "Color", MudBlazor.Color.Inherit);
                toolbar.CloseComponent();
            }));
            menu.CloseComponent();

            menu.OpenComponent<MudBlazor.MudDivider>(32);
            menu.CloseComponent();

            // Shown but disabled, and it has no OnClick handler.
            menu.OpenComponent<MudBlazor.MudMenuItem>(34);
            menu.AddAttribute(35, "Disabled", true);
            menu.AddAttribute(36, "Icon", Icons.AdjustSurcharge);
            menu.AddAttribute(37, "ChildContent", (RenderFragment)(content => content.AddContent(38, PartyNavigatorResources.AdjustSurcharge)));
            menu.CloseComponent();

            menu.OpenComponent<MudBlazor.MudDivider>(40);
            menu.CloseComponent();

            menu.OpenComponent<MudBlazor.MudMenuItem>(42);
            menu.AddAttribute(43, "Icon", Icons.Delete);
            // Creating the callback with this component as receiver makes Blazor re-render the
            // component after DeleteSurchargeAsync completes.
            menu.AddAttribute(44, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteSurchargeAsync));
            menu.AddAttribute(45, "ChildContent", (RenderFragment)(content => content.AddContent(46, PartyNavigatorResources.Delete)));
            menu.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
