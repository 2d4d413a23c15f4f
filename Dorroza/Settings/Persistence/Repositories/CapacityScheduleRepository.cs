/*
 * Binds SettingRepository to CapacitySchedule settings: rows come from the
 * CapacityScheduleSettingInfo set of SettingsDbContext through the lambda, and the base receives
 * the type name "CapacitySchedule", the converter and current version 1.
 */
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Settings.Persistence.Repositories
{
    internal class CapacityScheduleRepository
        : SettingRepository<CapacitySchedule, CapacityScheduleSettingInfo, SettingsDbContext>
        , ICapacityScheduleRepository
    {
        public CapacityScheduleRepository(
            IDbContextFactory contextFactory,
            ISettingConverter converter)
            : base(
                "CapacitySchedule",
                contextFactory,
                converter,
                i => i.Set<CapacityScheduleSettingInfo>(),
                currentVersion: 1)
        {
        }
    }
}
