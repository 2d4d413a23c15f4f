namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// A modifier group offered with an item. Declared from its callers: the properties they use.
/// </summary>
public class ItemModifierGroup
{
    public Guid ModifierGroupId { get; set; }
    public int Position { get; set; }
}
