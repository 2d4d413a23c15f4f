namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// The scripts run on ordering events. Declared from its callers: the properties they use.
/// </summary>
public class ScriptingSettings
{
    public string OrderChanged { get; set; } = string.Empty;
    public string PartyChanged { get; set; } = string.Empty;
}
