using Dorroza.Shell.Models;

namespace Dorroza.Shell.Services.Theme;

/// <summary>
/// Maps the theme to its view. Declared from its callers: the members they call.
/// </summary>
public interface IThemeViewService
{
    ThemeView GetTheme();
}
