/*
 * Binds SettingRepository to Destination settings: rows come from the DestinationSettingInfo set
 * of SettingsDbContext through the lambda, and the base receives the type name "Destination", the
 * converter and current version 2.
 */
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Settings.Persistence.Repositories
{
    internal class DestinationRepository
        : SettingRepository<Destination, DestinationSettingInfo, SettingsDbContext>
        , IDestinationRepository
    {
        public DestinationRepository(
            IDbContextFactory contextFactory,
            ISettingConverter converter)
            : base(
                "Destination",
                contextFactory,
                converter,
                i => i.Set<DestinationSettingInfo>(),
                currentVersion: 2)
        {
        }
    }
}
