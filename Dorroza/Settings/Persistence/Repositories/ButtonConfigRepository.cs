/*
 * Binds SettingRepository to ButtonConfig settings: rows come from the ButtonConfigSettingInfo set
 * of SettingsDbContext through the lambda, and the base receives the type name "ButtonConfig", the
 * converter and current version 1.
 */
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Settings.Persistence.Repositories
{
    internal class ButtonConfigRepository
        : SettingRepository<ButtonConfig, ButtonConfigSettingInfo, SettingsDbContext>
        , IButtonConfigRepository
    {
        public ButtonConfigRepository(
            IDbContextFactory contextFactory,
            ISettingConverter converter)
            : base(
                "ButtonConfig",
                contextFactory,
                converter,
                i => i.Set<ButtonConfigSettingInfo>(),
                currentVersion: 1)
        {
        }
    }
}
