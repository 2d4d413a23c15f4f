/*
 * Renders a filter menu whose activator is an icon button carrying a badge with the current
 * letter. The menu body is a grid of A–Z buttons plus a clear button. Clicking a letter or clear
 * calls SetFilterAsync, which stores the new value and pushes it to the parent through
 * FilterChanged, so a two-way binding on Filter stays in step, and then runs OnFilterChanged. The
 * empty string means no filter: it hides the badge, highlights no letter and disables the clear
 * button.
 */
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Views.Bases;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using MudBlazor;

namespace Dorroza.Shell.Views.Components;

public class FilterComponent : BaseComponent
{
    [Parameter]
    public string Filter { get; set; }

    [Parameter]
    public EventCallback<string> FilterChanged { get; set; }

    /// <summary>
    /// A plain callback run after FilterChanged has completed, so by then the parent's bound value
    /// already holds the new filter. Being an Action rather than an EventCallback, it does not make
    /// the parent re-render by itself.
    /// </summary>
    [Parameter]
    public Action OnFilterChanged { get; set; }

    /// <summary>
    /// Order matters: Filter is set first so this component's own render shows the new letter,
    /// FilterChanged is awaited so the parent has the value, and only then does OnFilterChanged
    /// run. Passing string.Empty clears the filter.
    /// </summary>
    public async Task SetFilterAsync(string c)
    {
        Filter = c;

        await FilterChanged.InvokeAsync(Filter);

        OnFilterChanged?.Invoke();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudMenu>(0);
        builder.AddAttribute(1, "AnchorOrigin", Origin.BottomRight);
        builder.AddAttribute(2, "TransformOrigin", Origin.TopRight);
        builder.AddAttribute(3, "Ripple", false);
        builder.AddAttribute(4, "DropShadow", false);

        builder.AddAttribute(5, "ActivatorContent", (RenderFragment)(activator =>
        {
            activator.OpenComponent<MudBadge>(6);
            activator.AddAttribute(7, "Color", Color.Success);
            activator.AddAttribute(8, "Class", "mx-2");
            // The badge text is the filter itself, for example "M" after the M button is pressed.
            activator.AddAttribute(9, "Content", (object)Filter);
            activator.AddAttribute(10, "Overlap", true);
            activator.AddAttribute(11, "Origin", Origin.CenterLeft);
            activator.AddAttribute(12, "Bordered", false);
            // The badge is hidden for null or empty filters, so the empty string set by the clear
            // button removes it.
            activator.AddAttribute(13, "Visible", !string.IsNullOrEmpty(Filter));
            activator.AddAttribute(14, "ChildContent", (RenderFragment)(badge =>
            {
                badge.OpenComponent<MudIconButton>(15);
                badge.AddAttribute(16, "Icon", "<g><path d=\"M0,0h24 M24,24H0\" fill=\"none\"/><path d=\"M4.25,5.61C6.27,8.2,10,13,10,13v6c0,0.55,0.45,1,1,1h2c0.55,0,1-0.45,1-1v-6c0,0,3.72-4.8,5.74-7.39 C20.25,4.95,19.78,4,18.95,4H5.04C4.21,4,3.74,4.95,4.25,5.61z\"/><path d=\"M0,0h24v24H0V0z\" fill=\"none\"/></g>");
                badge.AddAttribute(17, "Color", Color.Inherit);
                badge.CloseComponent();
            }));
            activator.CloseComponent();
        }));

        builder.AddAttribute(18, "ChildContent", (RenderFragment)(menu =>
        {
            menu.OpenComponent<MudToolBar>(19);
            menu.AddAttribute(20, "Dense", true);
            menu.AddAttribute(21, "Class", "px-3");
            menu.AddAttribute(22, "Style", $"background-color:{UIState.Theme.AppbarBackground}; color:{UIState.Theme.AppbarText};");
            menu.AddAttribute(23, "ChildContent", (RenderFragment)(toolbar =>
            {
                toolbar.OpenComponent<MudElement>(24);
                toolbar.AddAttribute(25, "HtmlTag", "h4");
                toolbar.AddAttribute(26, "ChildContent", (RenderFragment)(heading => heading.AddContent(27, Resources.App.StartsWith)));
                toolbar.CloseComponent();

                toolbar.OpenComponent<MudSpacer>(29);
                toolbar.CloseComponent();

                toolbar.OpenComponent<MudIconButton>(31);
                toolbar.AddAttribute(32, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>");
                toolbar.AddAttribute(33, "Size", Size.Small);
                toolbar.CloseComponent();
            }));
            menu.CloseComponent();

            menu.OpenComponent<MudElement>(35);
            menu.AddAttribute(36, "HtmlTag", "div");
            menu.AddAttribute(37, "Class", "ma-4");
            menu.AddAttribute(38, "Style", "width: 320px;");
            menu.AddAttribute(39, "ChildContent", (RenderFragment)(letters =>
            {
                // Each char gets its own loop variable, so every OnClick closure sets the letter
                // it was drawn for. The highlight compares the one-character string exactly, so
                // only a filter equal to that single capital letter marks a button.
                foreach (var c in "ABCDEFGHIJKLMNOPQRSTUVWXYZ")
                {
                    letters.OpenComponent<BaseButton>(40);
                    letters.AddAttribute(41, "MudColor", Filter == c.ToString() ? Color.Primary : Color.Default);
                    letters.AddAttribute(42, "Class", "ma-1");
                    // With ma-1 adding 4px on each side, each letter takes 78px, so four fit
                    // across the 320px container: 26 letters fill six rows and leave two on the
                    // seventh.
                    letters.AddAttribute(43, "Width", (int?)70);
                    letters.AddAttribute(44, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs e) => SetFilterAsync(c.ToString())));
                    letters.AddAttribute(45, "ChildContent", (RenderFragment)(label => label.AddContent(46, c)));
                    letters.CloseComponent();
                }

                letters.OpenComponent<BaseButton>(47);
                letters.AddAttribute(48, "MudColor", Color.Dark);
                letters.AddAttribute(49, "Class", "ma-1");
                letters.AddAttribute(50, "Disabled", string.IsNullOrEmpty(Filter));
                // 148 plus its 8px of margin equals two 78px letter slots, so the clear button
                // takes the same row space as two letters, matching the two slots left after Z.
                letters.AddAttribute(51, "Width", (int?)148);
                letters.AddAttribute(52, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs e) => SetFilterAsync(string.Empty)));
                letters.AddAttribute(53, "ChildContent", (RenderFragment)(label => label.AddContent(54, Resources.App.ClearFilter)));
                letters.CloseComponent();
            }));
            menu.CloseComponent();
        }));

        builder.CloseComponent();
    }
}
