/*
 * Helpers for the settings service. SyncOrderingSettingsServiceItems copies each entry in _items
 * into OrderingSettingsService, with its id, name and price and an empty modifier group list.
 * PopulateMenuIds walks menus, categories, items and options, giving menus, categories and items
 * new ids on every call. It fills ItemId on items and options only where it is Guid.Empty, so ids
 * already set are kept.
 */
namespace Dorroza.Shell.Services.Settings;

public partial class SettingsService : ISettingsService
{
    void SyncOrderingSettingsServiceItems()
    {
        foreach (var item in _items)
        {
            var catalogItem = new Dorroza.Settings.Catalog.Site.Item() { Id = item.Id, Name = item.Name };
            var ordering = new Ordering.Settings.Catalog.Site.OrderingItem() { ModifierGroups = new(), Price = item.Price };
            OrderingSettingsService.AddItem(new Dorroza.Ordering.Settings.Item(catalogItem, ordering));//Bleh, confusing setting namespaces
        }
    }

    private void PopulateMenuIds()
    {
        foreach (var menu in _menus)
        {
            menu.Id = GetNextId();
            foreach (var category in menu.Categories)
            {
                category.Id = GetNextId();
                foreach (var item in category.Items)
                {
                    item.Id = GetNextId();
                    if (item.ItemId == Guid.Empty)
                        item.ItemId = GetNextId();
                    foreach (var option in item.Options)
                    {
                        if (option.ItemId == Guid.Empty)
                            option.ItemId = GetNextId();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every new id comes from _idGenerator, so menus, categories, items and options draw from one
    /// sequence.
    /// </summary>
    private Guid GetNextId() => _idGenerator.GetNextId();
}
