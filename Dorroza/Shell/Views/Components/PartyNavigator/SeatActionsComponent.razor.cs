/*
 * Renders the seat actions menu for the party navigator. An icon button opens the menu. The popup
 * holds a header toolbar with the seat text and an icon button, then four menu items, each
 * disabled and each after a divider. Nothing is rendered when the order is closed or the seat is
 * null or empty. The header colors are read from the shared UI theme on every render. One helper
 * emits all four items and gives each its own block of sequence numbers.
 */
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Views.Bases;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using PartyNavigatorResources = Dorroza.Shell.Resources.PartyNavigator;

namespace Dorroza.Shell.Views.Components.PartyNavigator;

public class SeatActionsComponent : BaseOrderingComponent
{
    /// <summary>
    /// The icon constants hold raw SVG inner markup for the MudBlazor Icon parameter; the Hold and
    /// Release items use the shared Icons resource instead.
    /// </summary>
    private const string MoreIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 10c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm12 0c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm-6 0c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2z\"/>";
    private const string CloseIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";
    private const string SplitIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M14 4l2.29 2.29-2.88 2.88 1.42 1.42 2.88-2.88L20 10V4zm-4 0H4v6l2.29-2.29 4.71 4.7V20h2v-8.41l-5.29-5.3z\"/>";
    private const string SendIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M2.01 21L23 12 2.01 3 2 10l15 2-15 2z\"/>";

    /// <summary>
    /// Seat is both the gate and the header text: an empty string hides the menu just as null does.
    /// </summary>
    [Parameter]
    public string Seat { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Returning before any frame is added leaves an empty render tree, so a closed order shows
        // no menu at all.
        if (Order.Closed || string.IsNullOrEmpty(Seat))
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
            // The style string is rebuilt from UIState.Theme on each render, so a theme change
            // appears on this component's next render.
            menu.AddAttribute(15, "Style", $"background-color: {UIState.Theme.AppbarBackground}; color: {UIState.Theme.AppbarText}; width: 250px;");
            menu.AddAttribute(16, "ChildContent", (RenderFragment)(toolbar =>
            {
                toolbar.OpenComponent<MudBlazor.MudElement>(17);
                toolbar.AddAttribute(18, "HtmlTag", "h4");
                toolbar.AddAttribute(19, "ChildContent", (RenderFragment)(title => title.AddContent(20, Seat)));
                toolbar.CloseComponent();

                toolbar.OpenComponent<MudBlazor.MudSpacer>(22);
                toolbar.CloseComponent();

                toolbar.OpenComponent<MudBlazor.MudIconButton>(24);
                toolbar.AddAttribute(25, "Icon", CloseIcon);
                toolbar.AddAttribute(26, "Size", MudBlazor.Size.Small);
                toolbar.AddAttribute(27, "Color", MudBlazor.Color.Inherit);
                toolbar.CloseComponent();
            }));
            menu.CloseComponent();

            // Each call uses six sequence numbers, from its start to start+5, and the starts step
            // by 8. The blocks 29-34, 37-42, 45-50 and 53-58 therefore never overlap, and a
            // further item needs a start above 58.
            AddDisabledMenuItem(menu, 29, SplitIcon, PartyNavigatorResources.SplitOrder);
            AddDisabledMenuItem(menu, 37, SendIcon, PartyNavigatorResources.Send);
            AddDisabledMenuItem(menu, 45, Icons.Hold, PartyNavigatorResources.Hold);
            AddDisabledMenuItem(menu, 53, Icons.Release, PartyNavigatorResources.Release);
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Emits a divider, then a disabled item with the given icon and text. Every number is an
    /// offset from the start value: with 29, the divider gets 29, the item 30, its Disabled, Icon
    /// and ChildContent attributes 31 to 33, and the text 34 inside the child fragment.
    /// </summary>
    private static void AddDisabledMenuItem(RenderTreeBuilder builder, int sequence, string icon, string text)
    {
        builder.OpenComponent<MudBlazor.MudDivider>(sequence);
        builder.CloseComponent();

        builder.OpenComponent<MudBlazor.MudMenuItem>(sequence + 1);
        builder.AddAttribute(sequence + 2, "Disabled", true);
        builder.AddAttribute(sequence + 3, "Icon", icon);
        builder.AddAttribute(sequence + 4, "ChildContent", (RenderFragment)(content => content.AddContent(sequence + 5, text)));
        builder.CloseComponent();
    }
}
