using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.State;

namespace Dorroza.Shell.Resolvers;

internal class ItemFormatResolver(ISettingsService settingsService) : IItemFormatResolver
{
    /// <summary>
    /// True when one of the item's formats highlights the item; labels holds the non-empty labels
    /// of those formats. Format numbers with no setting are skipped.
    /// </summary>
    public bool HighlightItem(IOrderItem item, out List<string> labels)
    {
        List<ItemFormat> formats = GetFormats(item).Where(i => i.HighlightItem).ToList();
        labels = formats.Select(i => i.Label).Where(i => !string.IsNullOrEmpty(i)).ToList();
        return formats.Count > 0;
    }

    public bool HighlightModifier(IOrderItem item) =>
        GetFormats(item).Any(i => i.HighlightModifier);

    public bool ShowModifierOnExpo(IOrderItem item) =>
        GetFormats(item).Any(i => i.ShowModifierOnExpo);

    private IEnumerable<ItemFormat> GetFormats(IOrderItem item) =>
        item.ItemFormats
            .Select(i => settingsService.GetItemFormat(i))
            .Where(i => i is not null);
}
