/*
 * Binds the shared settings repository to ItemGroup settings, stored as ItemGroupSettingInfo rows,
 * tracked under the name "ItemGroup", at version 1.
 */
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
namespace Dorroza.Settings.Persistence;

internal class ItemGroupRepository(IDbContextFactory contextFactory, ISettingConverter converter)
    : SettingRepository<ItemGroup, ItemGroupSettingInfo, SettingsDbContext>("ItemGroup", contextFactory, converter, i => i.Set<ItemGroupSettingInfo>(), currentVersion: 1), IItemGroupRepository;
