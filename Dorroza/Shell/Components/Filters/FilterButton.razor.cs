/*
 * Code-behind for a filter toggle button in which Selected switches the MudBlazor variant between
 * outlined and filled and decides the inline styles for the count badge and the label.
 */
using Dorroza.Components.Device;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Dorroza.Shell.Components.Filters;

public partial class FilterButton : ComponentBase
{
    #region Public Properties

    [Parameter]
    public int Count { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public string? Label { get; set; }

    [Parameter]
    public EventCallback OnClick { get; set; }

    [Parameter]
    public bool Selected { get; set; }

    public Variant Variant => !Selected ? Variant.Outlined : Variant.Filled;

    #endregion

    #region Public Methods

    public string CountStyle()
    {
        var style = "min-width: 28px; text-align: center; padding: 0px 2px;";

        // A selected button gets a white count on a dark background, appended after the base
        // sizing rules.
        if (Selected)
            style += "color: #fff; background-color: #204c66;";

        return style;
    }

    /// <summary>
    /// Primary text colour applies only to an unselected button with a nonzero count; other buttons
    /// get no inline style.
    /// </summary>
    public string TextStyle() =>
        Selected || Count == 0
            ? string.Empty
            : "color: var(--mud-palette-text-primary);";

    #endregion
}
