/*
 * Binds SettingRepository to GuestMessage settings: rows come from the GuestMessageSettingInfo set
 * of SettingsDbContext through the lambda, and the base receives the type name "GuestMessage", the
 * converter and current version 2.
 */
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Settings.Persistence.Repositories
{
    internal class GuestMessageRepository
        : SettingRepository<GuestMessage, GuestMessageSettingInfo, SettingsDbContext>
        , IGuestMessageRepository
    {
        public GuestMessageRepository(
            IDbContextFactory contextFactory,
            ISettingConverter converter)
            : base(
                "GuestMessage",
                contextFactory,
                converter,
                i => i.Set<GuestMessageSettingInfo>(),
                currentVersion: 2)
        {
        }
    }
}
