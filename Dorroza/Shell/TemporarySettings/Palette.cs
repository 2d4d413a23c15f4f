namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// The colours of a theme, as CSS colour strings. Declared from its callers: the properties they
/// use.
/// </summary>
public class Palette
{
    public string ActionDefault { get; set; } = string.Empty;
    public string ActionDisabled { get; set; } = string.Empty;
    public string ActionDisabledBackground { get; set; } = string.Empty;
    public string AppbarBackground { get; set; } = string.Empty;
    public string AppbarText { get; set; } = string.Empty;
    public string Background { get; set; } = string.Empty;
    public string BackgroundGrey { get; set; } = string.Empty;
    public string Black { get; set; } = string.Empty;
    public string Dark { get; set; } = string.Empty;
    public string DarkContrastText { get; set; } = string.Empty;
    public string Divider { get; set; } = string.Empty;
    public string DividerLight { get; set; } = string.Empty;
    public string DrawerBackground { get; set; } = string.Empty;
    public string DrawerIcon { get; set; } = string.Empty;
    public string DrawerText { get; set; } = string.Empty;
    public string Error { get; set; } = string.Empty;
    public string ErrorContrastText { get; set; } = string.Empty;
    public string Info { get; set; } = string.Empty;
    public string InfoContrastText { get; set; } = string.Empty;
    public string LinesDefault { get; set; } = string.Empty;
    public string LinesInputs { get; set; } = string.Empty;
    public string Primary { get; set; } = string.Empty;
    public string PrimaryContrastText { get; set; } = string.Empty;
    public string Secondary { get; set; } = string.Empty;
    public string SecondaryContrastText { get; set; } = string.Empty;
    public string Success { get; set; } = string.Empty;
    public string SuccessContrastText { get; set; } = string.Empty;
    public string Surface { get; set; } = string.Empty;
    public string TableLines { get; set; } = string.Empty;
    public string TableStriped { get; set; } = string.Empty;
    public string Tertiary { get; set; } = string.Empty;
    public string TertiaryContrastText { get; set; } = string.Empty;
    public string TextDisabled { get; set; } = string.Empty;
    public string TextPrimary { get; set; } = string.Empty;
    public string TextSecondary { get; set; } = string.Empty;
    public string Warning { get; set; } = string.Empty;
    public string WarningContrastText { get; set; } = string.Empty;
}
