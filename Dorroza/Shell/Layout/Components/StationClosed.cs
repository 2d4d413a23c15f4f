/*
 * Renders a full-size centred panel holding a faded icon, a bold heading taken from
 * Resources.StationClosed and a large DelayButton. Clicking the button asks OpenStationHandler to
 * open the station whose number CurrentStation.Settings holds. The tree is built by hand with
 * RenderTreeBuilder, so each frame carries a literal sequence number.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Services;
using Dorroza.Shell.Handlers;
using MudBlazor;

namespace Dorroza.Shell.Layout.Components;

public class StationClosed: ComponentBase
{
    /// <summary>
    /// Raw SVG path markup handed to MudIcon as its Icon value; StationInvalid uses the same
    /// string.
    /// </summary>
    private const string WarningIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M1 21h22L12 2 1 21zm12-3h-2v-2h2v2zm0-4h-2v-4h2v4z\"/>";

    // Injections

    [Inject]
    IOpenStationHandler OpenStationHandler { get; set; } = default!;

    [Inject]
    ICurrentStation CurrentStation { get; set; } = default!;

    /// <summary>
    /// Sequence numbers are literals that rise in source order, including inside the nested
    /// fragments. Blazor diffs frames by them, so each number must stay tied to its position and
    /// must not be computed or reused when lines are moved or added.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // The centering and flex-wrap classes, together with full width and height, place the
        // stack in the middle of whatever container holds this component.
        builder.AddAttribute(1, "class", "pa-0 ma-0 justify-center align-content-center d-flex flex-wrap");
        builder.AddAttribute(2, "style", "width: 100%; height: 100%;");

        builder.OpenComponent<MudStack>(3);
        builder.AddComponentParameter(4, "AlignItems", AlignItems.Center);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudIcon>(6);
            content.AddComponentParameter(7, "Icon", WarningIcon);
            content.AddComponentParameter(8, "Style", "font-size: 9rem; opacity: 0.5;");
            content.CloseComponent();

            content.OpenComponent<MudText>(9);
            content.AddComponentParameter(10, "Class", "mb-8");
            content.AddComponentParameter(11, "Style", "color: var(--mud-palette-text-disabled);");
            content.AddComponentParameter(12, "Typo", Typo.h4);
            content.AddAttribute(13, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenElement(14, "b");
                text.AddContent(15, Resources.StationClosed);
                text.CloseElement();
            }));
            content.CloseComponent();

            content.OpenComponent<DelayButton>(16);
            content.AddComponentParameter(17, "Variant", Variant.Filled);
            content.AddComponentParameter(18, "Color", Color.Primary);
            content.AddComponentParameter(19, "Size", Size.Large);
            // The station number is read when the button is clicked, not when the tree is built,
            // so a later change to CurrentStation.Settings is used without a re-render.
            content.AddComponentParameter(20, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenStationHandler.ExecuteAsync(CurrentStation.Settings.Number)));
            content.AddComponentParameter(21, "Class", "py-4 px-12 mb-16");
            // ToUpper uses the current culture, so the label's casing follows the UI culture.
            content.AddAttribute(22, "ChildContent", (RenderFragment)(label => label.AddContent(23, Resources.OpenStation.ToUpper())));
            content.CloseComponent();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }
}
