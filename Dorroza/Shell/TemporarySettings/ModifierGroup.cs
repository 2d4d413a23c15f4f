namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// A group of modifiers. Declared from its callers: the properties they use.
/// </summary>
public class ModifierGroup
{
    public int Free { get; set; }
    public Guid Id { get; set; }
    public List<ModifierGroupItem> Items { get; set; } = new List<ModifierGroupItem>();
    public int Max { get; set; }
    public int Min { get; set; }
    public List<Guid> ModifierCodeIds { get; set; } = new List<Guid>();
    public string Name { get; set; } = string.Empty;
    public string Prompt { get; set; } = string.Empty;
    public bool QuantityAllowed { get; set; }
}
