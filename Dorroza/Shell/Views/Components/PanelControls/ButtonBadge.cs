/*
 * Holds a button badge's display options; by default it is hidden, dotless, with empty text and
 * icon, and inherits its color.
 */
using MudBlazor;

namespace Dorroza.Shell.Views.Components.PanelControls;

public class ButtonBadge
{
    public bool Dot { get; set; } = false;

    public string Text { get; set; } = "";

    public bool Visible { get; set; } = false;

    public Color Color { get; set; } = Color.Inherit;

    public string Icon { get; set; } = "";
}
