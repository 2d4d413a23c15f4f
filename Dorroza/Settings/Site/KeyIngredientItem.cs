/*
 * Pairs an item group integer with an integer multiplier.
 */
namespace Dorroza.Settings.Site;

public class KeyIngredientItem
{
    public int ItemGroup { get; set; }

    public int Multiplier { get; set; }
}
