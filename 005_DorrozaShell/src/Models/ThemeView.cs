using Dorroza.Shell.TemporarySettings;
using MudBlazor;

namespace Dorroza.Shell.Models;

/// <summary>
/// The theme as the screens use it. Declared from its callers: the properties they use.
/// </summary>
public class ThemeView
{
    public MudTheme MudTheme { get; set; }
    public Theme Settings { get; set; }
}
