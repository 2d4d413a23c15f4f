using System.Drawing;

namespace Dorroza.Shell.TemporarySettings.PanelControls;

/// <summary>
/// A panel control's border. Declared from its callers: nothing of this program calls it.
/// </summary>
public class BorderProperties
{
    public int Width { get; set; }

    public Color? Color { get; set; }
}
