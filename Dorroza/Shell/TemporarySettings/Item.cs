namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// An item that can be ordered. Declared from its callers: the properties they use.
/// </summary>
public class Item
{
    public bool Active { get; set; }
    public Guid? CourseId { get; set; }
    public bool FrequentlyLimitedAvailablity { get; set; }
    public Guid Id { get; set; }
    public List<Ingredient> Ingredients { get; set; } = new List<Ingredient>();
    public List<ItemModifierGroup> ModifierGroups { get; set; } = new List<ItemModifierGroup>();
    public int ModifierWeight { get; set; }
    public string Name { get; set; } = string.Empty;
    public decimal Price { get; set; }
    public string Sku { get; set; } = string.Empty;
}
