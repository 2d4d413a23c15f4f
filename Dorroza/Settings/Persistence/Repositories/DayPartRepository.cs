/*
 * Binds SettingRepository to DayPart settings: rows come from the DayPartSettingInfo set of
 * SettingsDbContext through the lambda, and the base receives the type name "DayPart", the
 * converter and current version 1.
 */
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Settings.Persistence.Repositories
{
    internal class DayPartRepository
        : SettingRepository<DayPart, DayPartSettingInfo, SettingsDbContext>
        , IDayPartRepository
    {
        public DayPartRepository(
            IDbContextFactory contextFactory,
            ISettingConverter converter)
            : base(
                "DayPart",
                contextFactory,
                converter,
                i => i.Set<DayPartSettingInfo>(),
                currentVersion: 1)
        {
        }
    }
}
