/*
 * Binds SettingRepository to Capacity settings: rows come from the CapacitySettingInfo set of
 * SettingsDbContext through the lambda, and the base receives the type name "Capacity", the
 * converter and current version 1.
 */
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Settings.Persistence.Repositories
{
    internal class CapacityRepository
        : SettingRepository<Capacity, CapacitySettingInfo, SettingsDbContext>
        , ICapacityRepository
    {
        public CapacityRepository(
            IDbContextFactory contextFactory,
            ISettingConverter converter)
            : base(
                "Capacity",
                contextFactory,
                converter,
                i => i.Set<CapacitySettingInfo>(),
                currentVersion: 1)
        {
        }
    }
}
