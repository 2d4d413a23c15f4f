namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// A script the script host runs. Declared from its callers: the properties they use.
/// </summary>
public class Script
{
    public string Code { get; set; } = string.Empty;
    public Guid Id { get; set; }
    public string Name { get; set; } = string.Empty;
}
