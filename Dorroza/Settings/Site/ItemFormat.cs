/*
 * Named item format: a label, an item group integer, and flags for highlighting items and
 * modifiers and showing modifiers on Expo.
 */
namespace Dorroza.Settings.Site;

public class ItemFormat : NamedSetting
{
    public bool HighlightItem { get; set; }

    public string Label { get; set; }

    public bool HighlightModifier { get; set; }

    public int ItemGroup { get; set; }

    public bool ShowModifierOnExpo { get; set; }
}
