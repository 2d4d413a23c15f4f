/*
 * Named key ingredient listing item groups with multipliers.
 */
using System.Collections.Generic;

namespace Dorroza.Settings.Site;

public class KeyIngredient : NamedSetting
{
    public List<KeyIngredientItem> Items { get; set; }
}
