/*
 * Binds SettingRepository to ItemFormat settings: rows come from the ItemFormatSettingInfo set of
 * SettingsDbContext through the lambda, and the base receives the type name "ItemFormat", the
 * converter and current version 1.
 */
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Settings.Persistence.Repositories
{
    internal class ItemFormatRepository
        : SettingRepository<ItemFormat, ItemFormatSettingInfo, SettingsDbContext>
        , IItemFormatRepository
    {
        public ItemFormatRepository(
            IDbContextFactory contextFactory,
            ISettingConverter converter)
            : base(
                "ItemFormat",
                contextFactory,
                converter,
                i => i.Set<ItemFormatSettingInfo>(),
                currentVersion: 1)
        {
        }
    }
}
