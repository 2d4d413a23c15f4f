/*
 * Binds the shared settings repository to Item settings, stored as ItemSettingInfo rows, tracked
 * under the name "Item", at version 1.
 */
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
namespace Dorroza.Settings.Persistence;

internal class ItemRepository(IDbContextFactory contextFactory, ISettingConverter converter)
    : SettingRepository<Item, ItemSettingInfo, SettingsDbContext>("Item", contextFactory, converter, i => i.Set<ItemSettingInfo>(), currentVersion: 1), IItemRepository;
