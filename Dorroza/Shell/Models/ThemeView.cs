using Dorroza.Shell.TemporarySettings;
using MudBlazor;

namespace Dorroza.Shell.Models;

/// <summary>
/// The theme as the screens use it. Declared from its callers: the properties they use.
/// </summary>
public class ThemeView
{
    public string AppbarBackground { get; set; }
    public int AppbarHeight { get; set; }
    public string AppbarText { get; set; }
    public string BackgroundGrey { get; set; }
    public string Divider { get; set; }
    public string ItemHeldBorder { get; set; }
    public string ItemSelectedBackground { get; set; }
    public string ItemSentBorder { get; set; }
    public string ItemUnsentBorder { get; set; }
    public string ItemVoidedBackground { get; set; }
    public string ItemVoidedBorder { get; set; }
    public string Primary { get; set; }
    public string PrimaryContrastText { get; set; }
    public string SecondaryAppbarBackground { get; set; }
    public string SecondaryAppbarText { get; set; }
    public MudTheme MudTheme { get; set; }
    public Theme Settings { get; set; }
}
