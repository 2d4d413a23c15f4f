namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// The screens' colours. Declared from its callers: the properties they use.
/// </summary>
public class Theme
{
    public Palette Palette { get; set; } = new Palette();
    public Palette PaletteDark { get; set; } = new Palette();
    public bool DarkModeEnabled { get; set; }
}
