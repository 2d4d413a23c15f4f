/*
 * Binds SettingRepository to Integration settings: rows come from the IntegrationSettingInfo set
 * of SettingsDbContext through the lambda, and the base receives the type name "Integration", the
 * converter and current version 2.
 */
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Settings.Persistence.Repositories
{
    internal class IntegrationRepository
        : SettingRepository<Integration, IntegrationSettingInfo, SettingsDbContext>
        , IIntegrationRepository
    {
        public IntegrationRepository(
            IDbContextFactory contextFactory,
            ISettingConverter converter)
            : base(
                "Integration",
                contextFactory,
                converter,
                i => i.Set<IntegrationSettingInfo>(),
                currentVersion: 2)
        {
        }
    }
}
