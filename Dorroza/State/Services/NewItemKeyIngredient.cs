/*
 * Pairs a key-ingredient setting number with an integer multiplier.
 */
using Dorroza.Settings.DataAnnotations;

namespace Dorroza.State.Services;

public class NewItemKeyIngredient
{
    [Setting]
    public int KeyIngredient { get; set; }
    public int Multiplier { get; set; }
}
