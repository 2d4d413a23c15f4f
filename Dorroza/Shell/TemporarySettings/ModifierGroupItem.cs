namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// An item of a modifier group. Declared from its callers: the properties they use.
/// </summary>
public class ModifierGroupItem
{
    public Guid ItemId { get; set; }
}
