namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// The site's settings. Declared from its callers: the properties they use.
/// </summary>
public class SiteSettings
{
}
