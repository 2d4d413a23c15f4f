namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// An ingredient of an item. Declared from its callers: the properties they use.
/// </summary>
public class Ingredient
{
    public bool AutomaticallyAdd { get; set; }
    public Guid Id { get; set; }
    public bool IsIncluded { get; set; }
    public Guid ItemId { get; set; }
    public int Position { get; set; }
}
