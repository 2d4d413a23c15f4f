namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// A hardware plugin. Declared from its callers: the properties they use.
/// </summary>
public class Plugin
{
    public string AssemblyPath { get; set; } = string.Empty;
    public Guid Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public PluginType Type { get; set; }
}
