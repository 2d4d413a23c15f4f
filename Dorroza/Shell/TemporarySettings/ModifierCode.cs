namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// A modifier code (such as "no" or "extra"). Declared from its callers: the properties they use.
/// </summary>
public class ModifierCode
{
    public string Abbreviation { get; set; } = string.Empty;
    public Guid Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public ModifierCodeType Type { get; set; }
}
